/*
 * Captures screenshots in three ways: it reads the finished screen frame and passes it to a share
 * sheet with a random caption, reads it and saves a numbered PNG beside the data folder, or
 * renders the main camera at a fixed resolution and saves that. During a round, sharing and
 * instant shots first pause the game, switch panels and turn the player camera before capturing.
 * Each capture plays the shutter sound and waits for it to end. The two screen captures show the
 * flash and viewfinder first and hide them afterward.
 */
using UnityEngine;  
using System.Collections;  
using System;
using System.IO; //Importing System.IO for saving a file  
using System.Collections.Generic;

     
public class TakeScreenshot : MonoBehaviour {  

    public static TakeScreenshot instance;

	[Tooltip("Automatic screenshots will be taken when attacking, roaring or eating")]
	public bool autoActionCamera; //set to false to disable automatic action screenshots

    /// <summary>
    /// Starts at zero each run and is shared by both file-saving paths, so numbering restarts from
    /// 0 every run.
    /// </summary>
    int count = 0;  
    public string ScreenshotFolder = "Screenshots";  
    public string InstashotFolder = "Instashots";
    
    public AudioClip shutterSound;
    public GameObject shutterScreen;
    public GameObject viewFinder;
    public bool viewFinderActive;

    public float camRepositioningOffset = 120;

    public List<string> socialPostMsgs = new List<string>()
    {
        "Check out my predatory madness in Predator Simulator",
        "Raaawr! I will eat you now! #PredatorSim",
        "Just another day in the #PredatorSim",
        "Who else is on a raw diet? #PredatorSim",
        "#PredatorSim is a better love story than trilight",
        "I usually don't like to eat meat but when I do, I eat people #PredatorSim",
        "What if I told you, I'm playing #PredatorSim",
        "I'm not saying it was the aliens, because it was #PredatorSim",
        "I used to be a gamer, but then I took #PredatorSim to the knee",
        "Yo bro, have you heard about #PredatorSim",
        "Why so serious? Eat some people in #PredatorSim",
        "You can't be vegan when you play #PredatorSim",
        "You might be my next prey in #PredatorSim",
        "I'm really happy for you & Imma let you finish...but #PredatorSim is the best game ever"
    };

    /// <summary>
    /// Rounded to whole pixels when rendering; the render path ignores the window size.
    /// </summary>
    public Vector2 customResolution = new Vector2(1440, 900);

    private Camera camera;

    void Awake()
    {
        // Later instances overwrite this, so SnapScreenshot uses whichever one woke last.
        instance = this;
    }

    // Use this for initialization
    void Start () {
        // Cached once and used both for the camera-angle check and for the fixed-resolution
        // render.
        camera = Camera.main;
    }
    public void ScreenFlash()
    {
        NGUITools.SetActive(viewFinder, true);
        viewFinderActive = true;
        NGUITools.SetActive(shutterScreen, false);
        // Turning the shutter screen off before on re-enables it even when it is already active,
        // so its enable handlers run again.
        NGUITools.SetActive(shutterScreen, true);
    }

    public void ResetView()
    {
        NGUITools.SetActive(shutterScreen, false);
        NGUITools.SetActive(viewFinder, false);
        viewFinderActive = false;
    }

    public void SnapScreenshot(bool renderShot = false)
    {
        GameSystem.instance.tutorialSystem.checkTutorial(TutorialController.TutorialType._screenshot);
        // Outside the editor every snapshot is shared; inside it, renderShot chooses a saved
        // camera render over a saved screen capture.
        if (!Application.isEditor)
        {
            instance.ShareScreenshot();
        }
        else
        {
            if(renderShot){
                InstaRendershot();
            }else{ 
                InstaScreenshot();
            }
        }
    }

    public void ShareScreenshot()
    {
        if(GameSystem.instance.isPlaying)
        {
            GameSystem.instance.PauseGame(true);
            GameUiController.instance.GoToPanel(null);
            GameUiController.instance.ToggleLogo(true);
            StartCoroutine(SetCameraAngle());
        }
        else
        {
            ScreenFlash();
            StartCoroutine(PostScreenshot());
        }
    }

    IEnumerator SetCameraAngle(bool isMobile = true)
    {
        float lookAngle = Vector3.Angle(PlayerController.instance.transform.forward, camera.transform.forward);
        Debug.Log("Camera to player angle: " + lookAngle);

        // Random.Range(0, 2) with ints gives 0 or 1, so the factor is -1 or +1 and the offset is
        // -120 or +120 with the default.
        float rotationOffset = (UnityEngine.Random.Range(0, 2) * 2 - 1) * camRepositioningOffset;
        float targetRotation = GameSystem.instance.PlayerCam.Rotation + rotationOffset;

        GameSystem.instance.PlayerCam.toggleCamControl(true);

        GameSystem.instance.PlayerCam.Rotation += rotationOffset;
        while(GameSystem.instance.PlayerCam.Rotation != targetRotation) yield return null;

        GameSystem.instance.PlayerCam.toggleCamControl(false);


        // A short pause after the turn, before the flash and capture.
        yield return new WaitForSeconds(0.2f);

        ScreenFlash();

        // When isMobile is true the capture is shared; when false it is saved to the instant-shot
        // folder.
        if (isMobile)
        { 
            yield return StartCoroutine(PostScreenshot());
        }
        else
        {
            yield return StartCoroutine(ScreenshotEncode());
        }

        // The shot was taken from the round, so the player goes back to it.
        GameUiController.instance.GoToPlay();
    }
    
    public void InstaScreenshot()
    {
        if(GameSystem.instance.isPlaying)
        {
            GameSystem.instance.PauseGame(true);
            GameUiController.instance.GoToPanel(null);
            GameUiController.instance.ToggleLogo(true);
            StartCoroutine(SetCameraAngle(false));
        }
        else
        {
            ScreenFlash();
            StartCoroutine(ScreenshotEncode());
        }
    }

    public void InstaRendershot(float delay = 0)
    {
        GameSystem.instance.PauseGame(true);
        ScreenFlash();
        StartCoroutine(ScreenshotRender(delay));
    }

	public void GameplayScreenshot(float delay = 0)
	{
		// Does nothing unless autoActionCamera is set; unlike InstaRendershot it neither pauses
		// nor flashes.
		if(autoActionCamera) StartCoroutine(ScreenshotRender(delay));
	}

    IEnumerator PostScreenshot()
    {
        yield return new WaitForSeconds(0.2f);

        GameSystem.instance.PlaySystemSound(shutterSound);

        // The capture starts only after the whole shutter clip has played.
        yield return new WaitForSeconds(shutterSound.length);


        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
        // An RGB24 texture without mipmaps; the end-of-frame wait above makes ReadPixels copy the
        // finished frame.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        // Picks a caption uniformly from socialPostMsgs; the integer Random.Range excludes Count,
        // so every index is valid.
        ShareSheet.Share(tex.EncodeToPNG(), socialPostMsgs[UnityEngine.Random.Range(0, socialPostMsgs.Count)]);
        // The texture is made fresh for each capture and destroyed once it has been shared.
        Destroy(tex);
        ResetView();
    }

    IEnumerator ScreenshotEncode()
    {
        GameSystem.instance.PlaySystemSound(shutterSound);

        yield return new WaitForSeconds(shutterSound.length);

        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        yield return 0;

        byte[] bytes = texture.EncodeToPNG();
        // The folder sits one level above the data path, beside it.
        if (!File.Exists(Application.dataPath + "/../" + InstashotFolder))
        {
            Directory.CreateDirectory(Application.dataPath + "/../" + InstashotFolder);
        }

        // Files are named Screenshot-0.png, Screenshot-1.png and so on.
        File.WriteAllBytes(Application.dataPath + "/../" + InstashotFolder +"/Screenshot-" + count + ".png", bytes);
        count++;

        DestroyObject(texture);
        ResetView();

    }

    /// <summary>
    /// Player Action Camera - render shot when playing
    /// </summary>
    IEnumerator ScreenshotRender(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        GameSystem.instance.PlaySystemSound(shutterSound);

        yield return new WaitForSeconds(shutterSound.length);

        int resWidth = Mathf.RoundToInt(customResolution.x);
        int resHeight = Mathf.RoundToInt(customResolution.y);

        // Has a 24-bit depth buffer; rendering at customResolution makes the image size
        // independent of the window.
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        camera.targetTexture = rt;
        Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);

        camera.Render();
        // We should only read the screen buffer after rendering is complete
        yield return new WaitForEndOfFrame();

        // ReadPixels reads from the active render texture, so rt is made active; both links are
        // then cleared so the camera draws to the screen again.
        RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        yield return 0;

        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);

        if (!File.Exists(Application.dataPath + "/../" + ScreenshotFolder))
        {
            Directory.CreateDirectory(Application.dataPath + "/../" + ScreenshotFolder);
        }

        // Count and width are joined with no separator: count 0 at 1440x900 gives
        // Screenshot-01440_900.png.
        string filename = Application.dataPath + "/../" + ScreenshotFolder + "/Screenshot-" + count + resWidth + "_" + resHeight + ".png";
        File.WriteAllBytes(filename, bytes);

        count++;
     }
}
