/*
 * Keeps the game's design aspect ratio by setting viewport rects on the main, HUD and extra
 * cameras, using size and mode from ScreenMetrics. Awake registers the static instance and finds
 * "Main Camera" when unset; Start caches the design ratios and adjusts once. Update re-adjusts on
 * screen size changes when real-time updates are on, and each frame republishes currentGameCamera.
 */
using UnityEngine;

public class KeepScreenAspect : MonoBehaviour {
    public Camera mainCamera;
    public Camera hudCamera;
    public Camera[] cameras;

    [HideInInspector]
    public Camera currentGameCamera;

    public static KeepScreenAspect instance;
    protected float currentScreenW = -1;
    protected float currentScreenH = -1;
    /// <summary>
    /// Design ratios; -1 means not yet computed, so Start fills them only once.
    /// </summary>
    protected float gameK_HbyW = -1;
    protected float gameK_WbyH = -1;

    void Awake(){
        instance = this;
        Application.targetFrameRate = 60;
        currentGameCamera = null;
        
        if(mainCamera == null){
            GameObject g = GameObject.Find("Main Camera");
            if(g != null){
                mainCamera = g.GetComponent<Camera>();
                currentGameCamera = mainCamera;
            }
        }
    }

	void Start () 
    {
        SetCurrentCamera();

        if(gameK_HbyW == -1){
            gameK_HbyW = ScreenMetrics.gameHeight / ScreenMetrics.gameWidth;
            gameK_WbyH = ScreenMetrics.gameWidth / ScreenMetrics.gameHeight;
        }
        AdjustAspect();
	}
	
	// Update is called once per frame
	void Update () 
    {
        //Update aspects in real time if enabled
        if(ScreenMetrics.updateInRealTime){
            if(Screen.width != currentScreenW || Screen.height != currentScreenH){
                AdjustAspect();
            }
        }

        SetCurrentCamera();
    }

    void SetCurrentCamera(){
        // Cleared first so it stays null whenever the main camera is missing, disabled or its
        // object inactive.
        currentGameCamera = null;

        if(mainCamera != null){
            if(mainCamera.enabled && mainCamera.gameObject.activeSelf){
                currentGameCamera = mainCamera;
            }
        }
    }

    public void OnGUI(){
    }

    public void AdjustAspect(){
        if(ScreenMetrics.resizeToScreen){
            if(ScreenMetrics.resizeMode == ScreenMetrics.RESIZE_LETTERBOX){
                currentScreenW = Screen.width;
                currentScreenH = Screen.height;

                // Width fraction keeping the design ratio at full height. Example: with 720/1280 =
                // 0.5625, a 2400x1080 screen gives 1080/0.5625/2400 = 0.8, so a rect 0.8 wide at x
                // 0.1, with bars left and right; 1920x1080 gives exactly 1.
                float newK = currentScreenH/gameK_HbyW/currentScreenW;
                if(newK <= 1f){
                    if(mainCamera != null){
                        mainCamera.rect = new Rect((1f-newK)/2,0f, newK,1f);
                    }

                    if(hudCamera != null){
                        hudCamera.rect = new Rect((1f-newK)/2,0f, newK,1f);
                    }

                    foreach(Camera cam in cameras){
                        cam.rect = new Rect((1f-newK)/2,0f, newK,1f);
                    }
                }else{
                    // The screen is taller than the design, so use full width and a centered
                    // height fraction, leaving bars top and bottom.
                    newK = currentScreenW/gameK_WbyH/currentScreenH;
                    if(mainCamera != null){
                        mainCamera.rect = new Rect(0f, (1f-newK)/2, 1f,newK);
                    }

                    if(hudCamera != null){
                        hudCamera.rect = new Rect(0f, (1f-newK)/2, 1f,newK);
                    }

                    foreach(Camera cam in cameras){
                        cam.rect = new Rect(0f, (1f-newK)/2, 1f,newK);
                    }
                }
            }else if(ScreenMetrics.resizeMode == ScreenMetrics.RESIZE_ZOOM){
                // Zoom mode captures the screen size only on its first call.
                if(currentScreenW == -1){
                    currentScreenW = Screen.width;
                    currentScreenH = Screen.height;
                }

                // The HUD camera is letterboxed as above; the main camera gets the opposite fit
                // below.
                float newK = currentScreenH/gameK_HbyW/currentScreenW;
                if(newK <= 1f){
                    if(hudCamera != null){
                        hudCamera.rect = new Rect((1f-newK)/2,0f, newK,1f);
                    }
                }else{
                    newK = currentScreenW/gameK_WbyH/currentScreenH;
                    if(hudCamera != null){
                        hudCamera.rect = new Rect(0f, (1f-newK)/2, 1f,newK);
                    }
                }

                newK = currentScreenH/gameK_HbyW/currentScreenW;
                // The main camera takes whichever fraction is at least 1, so its rect overflows
                // the screen and fills it without bars, cropping the excess.
                if(newK >= 1f){
                    if(mainCamera != null){
                        mainCamera.rect = new Rect((1f-newK)/2, 0, newK, 1);
                    }
                }else{
                    newK = currentScreenW/gameK_WbyH/currentScreenH;
                    if(mainCamera != null){
                        mainCamera.rect = new Rect(0f, (1f-newK)/2, 1f,newK);
                    }
                }
            }
        }else{
            // Without resizing, the rect is the design size as a screen fraction, centered; a
            // 1920-wide screen gives width 0.667 at x 0.167.
            float widthAdjust = ScreenMetrics.gameWidth / Screen.width;
            float heightAdjust = ScreenMetrics.gameHeight / Screen.height;

            float posXAdjust = (1 - widthAdjust) / 2;
            float posYAdjust = (1 - heightAdjust) / 2;

            if(mainCamera != null){
                mainCamera.rect = new Rect(posXAdjust, posYAdjust, widthAdjust, heightAdjust);
            }

            if(hudCamera != null){
                hudCamera.rect = new Rect(posXAdjust, posYAdjust, widthAdjust, heightAdjust);
            }
        }
    }


}
