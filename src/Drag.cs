/*
 * Runs one draggable, tappable body part of a stickman. Taps and collisions with objects tagged
 * "Tool" push the part with impulses, add to a saved hit total, update level progress through
 * GameController, reveal and break bone sprites, and show pooled hit particles. Most counters are
 * static, so every part adds to one shared hit count, one broken-bone count and one break-apart
 * state. Start caches the time settings and calls ResetStickMan. Update first handles break-apart
 * and idle nudges, then drag and tap input. JoinAgain runs two seconds after a break-apart,
 * restores time and asks GameController to respawn.
 */
using UnityEngine;

public class Drag : MonoBehaviour
{
    private static bool hit = false;

    /// <summary>
    /// Shared by all parts; every fifth hit from any part plays an extra voice line.
    /// </summary>
    static int hitCount;

    /// <summary>
    /// Pool of three particle objects shared by all parts, filled from GameController and reused in
    /// turn by EnableParticle.
    /// </summary>
    private static GameObject[] clickedParticle = new GameObject[3];
    /// <summary>
    /// Shared idle timer, so a touch or tap anywhere resets it for every part.
    /// </summary>
    static float notHitTime;
    private Vector3 pos;
    GameController gameController;
    /// <summary>
    /// With these thresholds the first bone shows on hit 3 and breaks on hit 6, and the second bone
    /// shows on hit 9 and breaks on hit 12.
    /// </summary>
    static int boneShow = 3;
    static int boneDestroy = 6;
    /// <summary>
    /// Set by any part once enough bones break or a part drifts too far, and it triggers the
    /// break-apart on every part that has a hinge.
    /// </summary>
    public static bool allBonesBreaked = false;

    public Transform center;
    int sides;
    float distance;
    float xForce;
    float yForce;
    Rigidbody2D myBody;
    public SpriteRenderer bone;
    public SpriteRenderer secondBone;
    public Sprite boneBreak;
    int boneCounter;
    public GameObject[] shine;

    static int particleNumber;

    private bool boneShown;
    private bool boneBreaked;
    private bool secondBoneBreaked;
    public SpriteRenderer mouth;


    bool detected;
    /// <summary>
    /// Makes sure only one part schedules JoinAgain and reports destruction for each break-apart.
    /// </summary>
    static bool done = false;

    static int bonesBreaked;
    bool over;
    bool toolHit;
    public int stickmanNumber;
    /// <summary>
    /// The original time values, restored in JoinAgain after the slow motion.
    /// </summary>
    float timeScale;
    float fixedDeltaTime;
    /// <summary>
    /// Only parts with this flag run the idle-nudge timer.
    /// </summary>
    public bool check;
    /// <summary>
    /// Registers this part's mouth renderer in the controller's slot for stickmanNumber, so
    /// expressions can change it later.
    /// </summary>
    void ResetStickMan()
    {
        allBonesBreaked = false;
        done = false;
        gameController = FindObjectOfType<GameController>();

        GameController.mouth[stickmanNumber] = mouth;


        // Fills only empty slots, so the first part to start fills the shared pool and later parts
        // reuse it.
        for (int i = 0; i < clickedParticle.Length; i++)
        {
            if (clickedParticle[i] == null)
            {
                clickedParticle[i] = gameController.clickedParticle[i];
            }

        }
        if (clickedParticle == null)
        {
            clickedParticle = gameController.clickedParticle;
            ObjectState(clickedParticle, false);
        }


        if (shine != null)
        {
            EyeShine();
        }

        // Uses this object's own Rigidbody2D if it has one, otherwise the one on center.
        if (GetComponent<Rigidbody2D>())
        {
            myBody = GetComponent<Rigidbody2D>();
        }

        else
        {
            myBody = center.gameObject.GetComponent<Rigidbody2D>();
        }

    }
    void Start()
    {


        // Cached before any break-apart can change these values.
        timeScale = Time.timeScale;
        fixedDeltaTime = Time.fixedDeltaTime;

        ResetStickMan();

    }

    /// <summary>
    /// Resets the shared counters and flags so the next stickman starts with no broken bones.
    /// </summary>
    private void JoinAgain()
    {
        Time.timeScale = timeScale;
        Time.fixedDeltaTime = fixedDeltaTime;
        gameController.SpawnAgain();
        bonesBreaked = 0;
        allBonesBreaked = false;
        done = false;
    }

    // Update is called once per frame
    void Update()
    {

        // A part thrown more than 30 units above or below its local origin counts as broken apart.
        if (center.transform.localPosition.y > 30 || center.transform.localPosition.y < -30)
        {
            allBonesBreaked = true;

        }

        if (check)
        {
            if (!Utility.isTouched())
            {
                notHitTime += Time.deltaTime;
                // After 5 seconds with no touch, it plays a voice line and gives an upward nudge;
                // integer Random.Range leaves out the maximum, so x is -5..4 and y is 10..14.
                if (notHitTime > 5f)
                {
                    gameController.FreeVoice();
                    myBody.AddForce(new Vector2(Random.Range(-5, 5), Random.Range(10, 15)), ForceMode2D.Impulse);
                    notHitTime = 0;
                }
            }
            else
            {
                notHitTime = 0;
            }
        }

        // Break-apart: the hinge is released and time runs at half speed, with the physics step
        // scaled to match (0.5 * 0.02 = 0.01).
        if (allBonesBreaked && !over && GetComponent<HingeJoint2D>())
        {
            GetComponent<HingeJoint2D>().enabled = false;
            Time.timeScale = 0.5f;
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
            myBody.AddForce(new Vector2(Random.Range(-20, 20), Random.Range(10, 20)), ForceMode2D.Impulse);


            over = true;

            if (!done)
            {
                Invoke("JoinAgain", 2);
                done = true;
                gameController.Detroyed();
            }




        }

        if (!GameController.stopTakingClick)
        {
            DragCode();

            // A tap on this collider counts as a hit only while the stickman is still whole, and
            // the push is computed from where the tap landed.
            if (Utility.isClicked_2D(GetComponent<Collider2D>()) && !allBonesBreaked)
            {
                notHitTime = 0;
                HitSound();

                PlayerPrefs.SetInt("totalHits", PlayerPrefs.GetInt("totalHits") + 1);
                PlayerPrefs.Save();
                CheckLevel();
                HitEffects(Utility.getPositionVector2());


                CalculateDistance();

                myBody.AddForce(new Vector2(xForce, yForce), ForceMode2D.Impulse);
            }
        }

    }
    /// <summary>
    /// For example, on hits 5 and 10 it calls HitVoice before the usual Hit sound.
    /// </summary>
    void HitSound()
    {
        hitCount++;
        if (hitCount % 5 == 0)
        {
            gameController.HitVoice();
        }
        gameController.Hit();
    }

    /// <summary>
    /// Changes the expression and shows the eye shine for one second; cancelling first makes the
    /// second restart on every hit. On parts with a bone it moves the bone through its reveal and
    /// break stages.
    /// </summary>
    void HitEffects(Vector2 pos)
    {

        gameController.ChangeExpressions(stickmanNumber);

        ObjectState(shine, true);
        CancelInvoke("EyeShine");
        Invoke("EyeShine", 1);

        if (bone)
        {
            boneCounter++;

            if (boneCounter >= boneShow && !boneShown)
            {
                boneShown = true;
                bone.sortingOrder = 6;
                gameController.BoneShown();
            }

            if (boneCounter >= boneDestroy && !boneBreaked)
            {
                boneBreaked = true;
                bone.sprite = boneBreak;
                gameController.BoneBreak();
                // Counts toward the break-apart only once per bone, because the boneBreaked flag
                // blocks repeats.
                bonesBreaked++;
            }

            if (secondBone)
            {
                if (boneCounter >= boneShow + boneDestroy)
                {
                    secondBone.sortingOrder = 6;
                }
                if (boneCounter >= boneDestroy * 2 && !secondBoneBreaked)
                {
                    secondBoneBreaked = true;
                    secondBone.sprite = boneBreak;
                    bonesBreaked++;
                }
            }

            // Compares the shared count from all parts with the controller's bone total.
            if (bonesBreaked >= gameController.totalBones)
            {
                allBonesBreaked = true;
            }

        }

        EnableParticle(pos);
    }

    /// <summary>
    /// Places the current pooled particle at pos, then moves the index through 0, 1, 2 and back to
    /// 0.
    /// </summary>
    void EnableParticle(Vector2 pos)
    {
        clickedParticle[particleNumber].SetActive(true);
        clickedParticle[particleNumber].transform.position = pos;

        if (particleNumber < clickedParticle.Length - 1)
        {
            particleNumber++;
        }
        else
        {
            particleNumber = 0;
        }
    }

    void EyeShine()
    {
        ObjectState(shine, false);
    }

    void ObjectState(GameObject[] obj, bool state)
    {
        foreach (GameObject o in obj)
        {
            o.SetActive(state);
        }
    }

    /// <summary>
    /// The goal is Level * requiredHits. For example, with Level 2 and requiredHits 50, 80 hits
    /// shows 0.8 and awards 5 coins, and 100 hits clears the level.
    /// </summary>
    void CheckLevel()
    {

        if (PlayerPrefs.GetInt("totalHits") >= PlayerPrefs.GetInt("Level") * GameController.requiredHits)
        {
            gameController.DisplayLevelNumber(PlayerPrefs.GetInt("totalHits") / (float)(PlayerPrefs.GetInt("Level") * GameController.requiredHits));
            gameController.LevelCleared();

        }
        else
        {

            gameController.DisplayLevelNumber(PlayerPrefs.GetInt("totalHits") / (float)(PlayerPrefs.GetInt("Level") * GameController.requiredHits));
            ButtonController.UpdateCoins(5);

        }


    }

    /// <summary>
    /// A tap to the right of center pushes left, and the reverse. Sideways force grows with
    /// distance and upward force shrinks with it. For example, a tap 0.5 to the right gives xForce
    /// -10 and yForce 20.
    /// </summary>
    void CalculateDistance()
    {
        if (Utility.getPositionVector2().x > center.transform.position.x)
        {
            sides = -1;
        }
        else
        {
            sides = 1;
        }

        distance = Vector3.Distance(new Vector3(Utility.getPositionVector2().x, Utility.getPositionVector2().y, 0), center.transform.position);

        xForce = sides * distance * 20;

        // The clamp keeps yForce at no more than 100; xForce has already been computed from the
        // unclamped distance.
        if (distance < 0.1f)
        {
            distance = 0.1f;
        }


        yForce = 10 / distance;

    }

    /// <summary>
    /// A touch that begins on this collider starts a drag. While the touch is held, the body moves
    /// toward the finger at up to 40 units per second, and only when both x and y differ from where
    /// the touch began.
    /// </summary>
    void DragCode()
    {
        if (Utility.isTouched())
        {

            if (Utility.getTouched_Phase2D() == TouchPhase.Began)
            {
                pos = Utility.getPositionVector2();

                if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(Utility.getPositionVector2()))
                {
                    detected = true;
                }
            }

            if (detected)
            {
                if (Utility.getPositionVector2().x != pos.x)
                {
                    if (Utility.getPositionVector2().y != pos.y)
                    {
                        myBody.MovePosition(Vector3.MoveTowards(myBody.transform.position, Utility.getPositionVector2(), Time.deltaTime * 40));
                    }
                }

            }

            if (Utility.getTouched_Phase2D() == TouchPhase.Ended)
            {
                detected = false;
            }
        }
    }
    /// <summary>
    /// Tool contacts count as hits, with a one-second cooldown so a single sustained contact isn't
    /// counted again and again.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Tool" && !toolHit && !allBonesBreaked && !GameController.levelClearedBool)
        {
            toolHit = true;
            Invoke("CoolDownHit", 1);
            PlayerPrefs.SetInt("totalHits", PlayerPrefs.GetInt("totalHits") + 1);
            PlayerPrefs.Save();
            CheckLevel();
            HitSound();
            gameController.HitVoice();

            if (bone)
            {

                // Parts with a bone get the full hit effects; other parts only show a particle at
                // the contact point.
                HitEffects(coll.contacts[0].point);

            }
            else
            {
                EnableParticle(coll.contacts[0].point);
            }
            // The upward push grows with the tool's mass: 5 times its Rigidbody2D mass.
            myBody.AddForce(new Vector2(Random.Range(-10, 10), coll.gameObject.GetComponent<Rigidbody2D>().mass * 5), ForceMode2D.Impulse);
        }

    }

    void CoolDownHit()
    {
        toolHit = false;
    }


}
