/*
 * Lets a tool sprite be picked up by a touch and dragged within a fixed area. While it is held,
 * the sprite, its sorting order and two optional helper objects switch to a "held" state and the
 * animator gets "Start"; releasing the touch or clearing the level puts everything back.
 */
using UnityEngine;

public class Draging : MonoBehaviour
{
    Vector3 initialPosition;
    Vector2 offset;
    /// <summary>
    /// Vertical lift added to the grab offset, so the object sits above the finger.
    /// </summary>
    public float moveAway;
    bool dragging;
    public GameObject clickOff;
    public GameObject clickOn;
    /// <summary>
    /// Index 1 is shown while held and index 0 on release, so a non-empty array needs at least two
    /// sprites.
    /// </summary>
    public Sprite[] spriteToChange;
    public bool changeSorting;
    public int sortingLayer;
    int initialSortingOrder;

    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // A grab starts only on the frame a touch begins on this object's BoxCollider2D.
        if (Utility.getTouched_Phase2D() == TouchPhase.Began && Utility.isClicked_2D(GetComponent<BoxCollider2D>()))
        {
            // Keeps the grab point steady. For example, with the object at (1,0), a touch at
            // (0.8,-0.2) and moveAway 1, the offset is (0.2,1.2).
            offset = new Vector2(gameObject.transform.position.x - Utility.getPositionVector2().x, gameObject.transform.position.y + moveAway - Utility.getPositionVector2().y);

            dragging = true;
            initialPosition = transform.position;

            if (clickOff != null)
            {
                clickOff.SetActive(false);
            }

            if (changeSorting)
            {
                initialSortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
                GetComponent<SpriteRenderer>().sortingOrder = sortingLayer;
            }

            if (clickOn != null)
            {
                clickOn.SetActive(true);
            }

            if (spriteToChange.Length != 0)
            {
                GetComponent<SpriteRenderer>().sprite = spriteToChange[1];
            }
        }
        if (!GameController.levelClearedBool)
        {
            if (dragging)
            {
                // Keeps the object inside x -5..5 and y -2.5..2.5 and leaves z unchanged.
                transform.position = new Vector3(Mathf.Clamp(Utility.getPositionVector2().x + offset.x, -5, 5), Mathf.Clamp(Utility.getPositionVector2().y + offset.y, -2.5f, 2.5f), transform.position.z);
                anim.SetTrigger("Start");
            }
            else
            {
                anim.SetTrigger("End");
            }
        }
        else
        {
            anim.SetTrigger("End");
        }

        // Clearing the level also forces a release, so the held-state changes are undone.
        if ((Utility.getTouched_Phase2D() == TouchPhase.Ended || GameController.levelClearedBool) && dragging)
        {
            dragging = false;
            anim.SetTrigger("End");

            if (spriteToChange.Length != 0)
            {
                GetComponent<SpriteRenderer>().sprite = spriteToChange[0];
            }

            if (clickOff != null)
            {
                clickOff.SetActive(true);
            }

            if (changeSorting)
            {
                GetComponent<SpriteRenderer>().sortingOrder = initialSortingOrder;

            }

            if (clickOn != null)
            {
                clickOn.SetActive(false);
            }



        }
    }




}
