/*
 * Makes a menu object act as a tap button: when a single touch lands on its 2D collider, it pulses
 * its scale up and back, then has the shared MenuMainScript show the goal text for extraID. A
 * cooldown flag gates taps. Menu state records which button was picked last and that button's z
 * position.
 */
using UnityEngine;

public class MenuGoalButtonScript : MonoBehaviour
{

    public MenuMainScript menuMainScript;
    public int extraID;

    private bool canClick = false;
    /// <summary>
    /// Starting at 0.5 makes the first tap wait longer than the 0.25 cooldown between later taps.
    /// </summary>
    private float clickTimer = 0.5f;
    private float clickTimerMax = 0.25f;

    public float scaleUp = 1.25f;
    public float scaleDown = 1.0f;
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!canClick)
        {
            clickTimer -= Time.deltaTime;
            if (clickTimer <= 0)
            {
                canClick = true;
                // Reloading from the max means each cooldown after the first lasts 0.25 seconds.
                clickTimer = clickTimerMax;
            }
        }

        // Only exactly one touch is handled, and its screen point is mapped to world space for the
        // overlap test.
        if (Input.touchCount == 1)
        {
            CheckTouch(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
        }
    }

    void CheckTouch(Vector3 wp)
    {
        if (canClick)
        {
            Vector2 touchPos = new Vector2(wp.x, wp.y);
            // OverlapPoint yields a single collider, so the tap counts only if that collider is
            // this one.
            if (this.collider2D == Physics2D.OverlapPoint(touchPos))
            {
                // Clearing the flag here restarts the cooldown and blocks repeat tweens on the
                // following frames.
                canClick = false;

                GoTween tweenScaleUp = new GoTween(this.transform, 0.05f, new GoTweenConfig()
                    .scale(scaleUp));

                GoTween tweenScaleDown = new GoTween(this.transform, 0.05f, new GoTweenConfig()
                    .scale(scaleDown));

                var tweenChain = new GoTweenChain();

                tweenChain.append(tweenScaleUp).append(tweenScaleDown);
                tweenChain.setOnCompleteHandler((c) =>
                { 
                    // The previous selection gets back the z value saved for it.
                    if (menuMainScript.goalsExtraLast != null)
                    {
                        menuMainScript.goalsExtraLast.transform.localPosition = new Vector3(menuMainScript.goalsExtraLast.transform.localPosition.x,
                                                                                            menuMainScript.goalsExtraLast.transform.localPosition.y,
                                                                                            menuMainScript.goalsExtraLastZ); // before it was out of view
                    }
                    menuMainScript.SetExtraGoalsText(extraID, this.gameObject);
                    menuMainScript.goalsExtraLast = this.gameObject;
                    // This button's z is stored before it changes, so the next selection can
                    // restore it.
                    menuMainScript.goalsExtraLastZ = menuMainScript.goalsExtraLast.transform.localPosition.z;
                    menuMainScript.goalsExtraLast.transform.localPosition = new Vector3(menuMainScript.goalsExtraLast.transform.localPosition.x,
                                                                                        menuMainScript.goalsExtraLast.transform.localPosition.y,
                                                                                        -20); // bring to back so it doesn't block movement

                    // All three tweens are freed once the chain ends.
                    tweenScaleUp.destroy();
                    tweenScaleDown.destroy();
                    tweenChain.destroy();
                });

                tweenChain.play();
            }
        }
    }
}
