using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Class that handles transitions for the game menu,
/// and handles changes to the text in the story section.
/// </summary>
public class MenuController : MonoBehaviour {
    /// <summary>
    /// Main menu.
    /// </summary>
    public GameObject mainMenu;
    /// <summary>
    /// Image that appears in the menu.
    /// </summary>
    public GameObject mainMenuImage;
    /// <summary>
    /// Menu containing the controls image.
    /// </summary>
    public GameObject playMenu;
    /// <summary>
    /// Menu of the controls how-to.
    /// </summary>
    public GameObject controllerMenu;
    /// <summary>
    /// Menu of credits.
    /// </summary>
    public GameObject creditsMenu;
    /// <summary>
    /// Image that appears on the credits page.
    /// </summary>
    public GameObject creditsImage;
    /// <summary>
    /// Images that will be shown during the story screen.
    /// </summary>
    public Sprite[] storyImages;
    /// <summary>
    /// Main story button on the story screen.
    /// </summary>
    public GameObject storyButton;
    /// <summary>
    /// Audio clips for the story sections.
    /// </summary>
    public AudioClip[] audioClips;
    /// <summary>
    /// Audio source for story parts.
    /// </summary>
    public AudioSource audioSource;
    /// <summary>
    /// Text UI element for left aligned story telling.
    /// </summary>
    public Text textL;
    /// <summary>
    /// Text UI element for right aligned story telling.
    /// </summary>
    public Text textR;
    private int i = 0;
    /// <summary>
    /// General audio source for the menu.
    /// </summary>
    [SerializeField]
    AudioSource audios;
    /// <summary>
    /// Toggle-able button to activate accessibility mode.
    /// </summary>
    [SerializeField]
    Image accessibilityButton;
    /// <summary>
    /// Different button graphics that show whether or nt accessibility is enabled.
    /// </summary>
    [SerializeField]
    Sprite[] accessibilityButtons;
    bool accessiblityEnabled; // Determines if accessiblity setttings are on/off.

    void Start()
    {
        Cursor.visible = true;
        // Any stored value other than 0 counts as enabled; an unset key reads as 0, so
        // accessibility starts off.
        accessiblityEnabled = (PlayerPrefs.GetInt("accessible") == 0) ? false : true; //Gets the current accessibility setting.
        if (accessiblityEnabled)
        {
            // accessibilityButtons needs at least two sprites: index 0 for off and index 1 for on.
            accessibilityButton.sprite = accessibilityButtons[1]; //Gets a sprite to show that accessibility is on.
        }
        else
        {
            accessibilityButton.sprite = accessibilityButtons[0]; //Gets a sprite to show that accessibility is off.
        }
    }
    /// <summary>
    /// Toggles the current accessibility setting and shows the state.
    /// </summary>
    public void SetAccessibility()
    {
        // Writes the new state to PlayerPrefs and reads it back, so the field always matches what
        // the game scene will read.
        if (!accessiblityEnabled)
        {
            PlayerPrefs.SetInt("accessible", 1);
            accessibilityButton.sprite = accessibilityButtons[1];
            accessiblityEnabled = (PlayerPrefs.GetInt("accessible") == 0) ? false : true; //Gets the current accessibility setting.
        }
        else
        {
            PlayerPrefs.SetInt("accessible", 0);
            accessibilityButton.sprite = accessibilityButtons[0];
            accessiblityEnabled = (PlayerPrefs.GetInt("accessible") == 0) ? false : true; //Gets the current accessibility setting.

        }
    }
    /// <summary>
    /// Shows play menu options.
    /// </summary>
    public void PlayMenu()
    {
        mainMenu.SetActive(false);
        mainMenuImage.SetActive(false);
        playMenu.SetActive(true);
        // Plays the intro clip for the current story step; i is 0 on first opening.
        audioSource.clip = audioClips[i];
        audioSource.Play();
    }
    /// <summary>
    /// Plays audio.
    /// </summary>
    public void PlayAudio()
    {
        audios.Play();
    }
    /// <summary>
    /// Advances the story telling to the next section and graphic.
    /// </summary>
    public void StoryAdvance()
    {
        // audioClips needs one more entry than storyImages, because step i plays clip i+1 while
        // showing image i.
        if (i >= storyImages.Length) // Start the game if at the end of the story.
        {
            StartGame();
        }
        else
        {
            audioSource.clip = audioClips[i+1]; // Move onto the next audioclip.
            audioSource.Play();
            storyButton.GetComponent<Image>().sprite = storyImages[i]; //Change to the next graphic.
            // The cases cover steps 0 to 5, so more than six story images would leave the text
            // from the last step unchanged.
            switch (i) //Change the text of the story.
            {
                case 0:
                    textL.text = "The king loved to laugh, and more than anything";
                    textR.text = "took joy in the suffering of his loyal subjects.";
                break;
                case 1:
                    textL.text = "The people of the land could channel their inner energy";
                    textR.text = "in order to fling their bodies high up into the air.";
                    break;
                case 2:
                    textL.text = "Some people loved using this amazing ability and";
                    textR.text = "tried to fly through the air whenever possible.";
                    break;
                case 3:
                    textL.text = "Once airborne however, the people lost any ability to";
                    textR.text = "maneuver themselves and they often crashed hard.";
                    break;
                case 4:
                    textL.text = "Knowing this, the king setup deadly traps and forced";
                    textR.text = "the people to fly for his personal amusement.";
                    break;
                case 5:
                    textL.text = "You have just received your call from the king.";
                    textR.text = "Will you make him laugh or will you perish?";
                    break;
            } 
            // After the last image, i equals storyImages.Length and the next press loads the game.
            i++;
        }
    }
    /// <summary>
    /// Opens the menu that shows how to control the game.
    /// </summary>
    public void ControlsMenu()
    {
        mainMenu.SetActive(false);
        controllerMenu.SetActive(true);
        
    }
    /// <summary>
    /// Opens the menu that shows the game credits.
    /// </summary>
    public void CreditsMenu()
    {
        mainMenu.SetActive(false);
        mainMenuImage.SetActive(false);
        creditsMenu.SetActive(true);
    }
    /// <summary>
    /// Quits the game.
    /// </summary>
    public void Quit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Returns to the main menu.
    /// </summary>
    public void Back()
    {
        mainMenu.SetActive(true);
        mainMenuImage.SetActive(true);
        creditsMenu.SetActive(false);
    }
    /// <summary>
    /// Starts the game.
    /// </summary>
    public void StartGame()
    {
        // The scene name must match a scene in the build settings.
        SceneManager.LoadScene("Game");
    }
}
