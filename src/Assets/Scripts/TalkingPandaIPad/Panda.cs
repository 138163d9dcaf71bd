/*
 * Animates a 2D panda built from tk2d sprites for mouth, arms, eyes and eyelid overlays. Touching
 * it alternates between the arms-folded and arms-at-side idle poses, each replaying the blink, and
 * ends on the open mouth. StartBehaviour fires 5 s after start and then every actionTimeoutTime
 * seconds, choosing a wink or the arms-at-side pose. Short Invoke timers hide the overlays and
 * reset the winked eye, and armsOpenBusy blocks winks for 0.7 s after ShowOpenArms.
 */
using UnityEngine;

public class Panda : MonoBehaviour
{
        
    private tk2dAnimatedSprite mouth;
    private tk2dAnimatedSprite arms;
    private tk2dAnimatedSprite leftEye;
    private tk2dAnimatedSprite rightEye;
    
    private tk2dAnimatedSprite leftWimper;
    private tk2dAnimatedSprite rightWimper;
    
    private Transform winkEyePosition;
    
    private Vector3 rightEyeDefaultPosition;
    
    /// <summary>
    /// Decides which pose a touch switches to; only ShowIdle and ShowIdle2 update it.
    /// </summary>
    private IdleState currentIdleState = IdleState.ArmsAtSide;
    private Animation rotationAnimation;
    /// <summary>
    /// Read once in Start as the repeat interval, so changing it later does not change the timing.
    /// </summary>
    public float actionTimeoutTime = 5f;  
    
    private bool armsOpenBusy = false;
    

    enum IdleState
    {
        ArmsFolded,
        ArmsAtSide
    }
    
    public enum Eye
    {
        LEFT,
        RIGHT
    }

    // Use this for initialization
    void Start()
    {
        rotationAnimation = transform.Find("Head").animation;
        mouth = transform.Find("Head/Mouth").GetComponentInChildren<tk2dAnimatedSprite>();
        arms = transform.Find("Body/Arms").GetComponentInChildren<tk2dAnimatedSprite>();
        
        leftWimper = transform.Find("Head/Eyes/LeftEye/WimperAnimation").GetComponent<tk2dAnimatedSprite>();
        rightWimper = transform.Find("Head/Eyes/RightEye/WimperAnimation").GetComponent<tk2dAnimatedSprite>();
        
        leftEye = transform.Find("Head/Eyes/LeftEye/EyeAnimation").GetComponent<tk2dAnimatedSprite>();
        rightEye = transform.Find("Head/Eyes/RightEye/EyeAnimation").GetComponent<tk2dAnimatedSprite>();
        
        // World position stored once; ShowNormalRightEye puts the eye back here after a wink moves
        // it.
        rightEyeDefaultPosition = rightEye.transform.position;
        
        winkEyePosition = transform.Find("Head/Eyes/RightEye/WinkEyePosition").GetComponent<Transform>();
        
        ShowIdle2();
        
        InvokeRepeating("StartBehaviour",5f,actionTimeoutTime);
		
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    
    void OnTouch(UnityInputDetectorTouch touch)
    {
        if (touch.source.gameObject == gameObject)
        {
            if (currentIdleState == IdleState.ArmsAtSide)
            {
                ShowIdle();
                // Runs after the idle call has set the idle mouth, so the open-arms mouth
                // overrides it.
                ShowOpenArmsMouth();
            }
            else
            {
                ShowIdle2();
                ShowOpenArmsMouth();
            }
        }
    }

    public void ShowIdle()
    {
        ShowBlinkEyes();
        ShowArmsFolded();
        
        ShowIdleMouth();

        currentIdleState = IdleState.ArmsFolded;
        
        
    }

    public void ShowIdle2()
    {
        ShowBlinkEyes();
        ShowIdleArms();
        
        ShowIdleMouth();

        currentIdleState = IdleState.ArmsAtSide;
        
        
    }
    
    public void ShowFoldedArmsWink()
    {
        // Skipped while the open-arms animation runs; it shows folded arms but leaves
        // currentIdleState as it was.
        if (armsOpenBusy == false) 
        {
            ShowArmsFolded();
            
            ShowIdleMouth();
            
            ShowWinkEye();
        }
    }
    
    void ShowIdleArms()
    {
        arms.Play("idle2");
    }

    public void ShowOpenArms()
    {
        armsOpenBusy = true;

        // Plays the head's default animation alongside the arms.
        rotationAnimation.Play();

        ShowOpenArmsMouth();
        arms.Play("armsopen");

        Invoke("ArmsnotOpen", 0.7f);

    }
    
    void ArmsnotOpen()
    {
        armsOpenBusy = false;
    }


    void ShowArmsFolded()
    {
        arms.Play("idle");
    }

    void ShowIdleMouth()
    {
        mouth.Play("idle");
    }

    void ShowWinkMouth()
    {
        mouth.Play("wink");
    }



    void ShowOpenArmsMouth()
    {
        mouth.Play("armsopen");
    }
    
    void ShowWinkEye()
    {
        ShowWinkMouth();
        
       
        rightEye.Play("winkEye");
        // The wink frame is drawn from a separate anchor; ShowNormalRightEye restores the default
        // 0.3 s later.
        rightEye.transform.position = winkEyePosition.position;
        
        
        rightWimper.renderer.enabled = true;
        rightWimper.Play("wink");
        
        Invoke("ShowNormalRightEye",0.3f);

    }
    
    void ShowNormalRightEye()
    {
        disableWimpers();
        rightEye.transform.position = rightEyeDefaultPosition;
        rightEye.Play("idleEye-right");
    }

    void ShowBlinkEyes()
    {
        
        leftWimper.renderer.enabled = true;
        rightWimper.renderer.enabled = true;
        
        leftWimper.Play("blink");
        rightWimper.Play("blink");
        
        leftEye.Play("idleEye");
        rightEye.Play("idleEye-right");
        
        // The eyelid overlays stay visible only for the 0.3 s blink.
        Invoke("disableWimpers",0.3f);
    }

    void disableWimpers()
    {
        leftWimper.renderer.enabled = false;
        rightWimper.renderer.enabled = false;
    }


    void StartBehaviour()
    {
        int opt = Mathf2.BetterRandomInt(1, 3);
        Debug.Log("Panda Action Choice : "+opt);
        // Case 1 winks; cases 2 and 3 both return to the arms-at-side idle.
        switch(opt)
        {
            case 1:
                ShowFoldedArmsWink();
                break;
            case 2:
                ShowIdle2();
                break;
            case 3:
                ShowIdle2();
                break;
        }
    }
    
}
