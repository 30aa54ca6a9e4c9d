/*
 * Lets a card be dragged with the pointer and dropped on a honeycomb cell to play it. Start caches
 * the main camera and gives it a 2D physics raycaster so pointer events reach 2D colliders. The
 * begin, drag and end handlers move the card with a fixed grab offset and switch its scale, while
 * the drop handler raycasts under the mouse for a cell. On success the card goes back to the
 * master deck of the parent Deck; otherwise it snaps back to where the drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{

    /// <summary>
    /// World-space gap between the card and the grab point, set at drag start so the card keeps its
    /// offset instead of jumping its centre to the pointer.
    /// </summary>
    Vector3 clickOffset = Vector3.zero;
    Vector3 startPosition = Vector3.zero;
    /// <summary>
    /// Set only between begin and end of a drag, so hover scaling leaves a dragged card alone.
    /// </summary>
    bool isDragging = false;
    Camera mainCamera;
    float zAxis;

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
        mainCamera.gameObject.AddComponent<Physics2DRaycaster>();

        // The card's own z is kept and reused both as the ScreenToWorldPoint depth and as the z
        // written back while dragging.
        zAxis = transform.position.z;
    }

    #region Drag system

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Example: card at (3,2) and pointer mapped to (2.5,2) gives an offset of (0.5,0).
        clickOffset = transform.position - mainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, zAxis));
        startPosition = transform.position;
        transform.localScale = new Vector3(1, 1, 1);

        isDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Continuing the example, a pointer at (4,1) places the card at (4.5,1).
        Vector3 objPos = mainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, zAxis)) + clickOffset;
        objPos.z = zAxis;
        transform.position = objPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Restores the resting scale of 1.5 also used by OnMouseExit.
        transform.localScale = new Vector3(1.5f, 1.5f, 1);

        isDragging = false;
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Casts from the current mouse position through every 2D collider, not just the nearest,
        // so a cell under the card itself can still be found.
        RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(Camera.main.ScreenPointToRay(Input.mousePosition), Mathf.Infinity);

        if (hits.Length > 0)
        {
            foreach (RaycastHit2D hit in hits)
            {
                // Hits without a Cell are skipped; only the first hit that has one is handled,
                // because of the return below.
                Cell cell = hit.collider.gameObject.GetComponent<Cell>();
                if (cell != null)
                {
                    // Only one card-type branch runs, so this ends up as that branch's DoCardJob
                    // result, or false for any other type.
                    bool isJobDone = false;
                    // Each cell is expected to hold a "bees" child whose named bee matches the
                    // card type.
                    Transform bees = cell.transform.Find("bees");

                    Card card = gameObject.GetComponent<Card>();
                    var type = card.CardType;
                    if (type == Card.Type.Repair)
                    {
                        CellFixer cellFixer = bees.Find("FixerBee").GetComponent<CellFixer>();
                        if (cellFixer != null)
                            isJobDone |= cellFixer.DoCardJob();
                    }
                    else if (type == Card.Type.Build)
                    {
                        CellBuilder cellBuilder = bees.Find("BuilderBee").GetComponent<CellBuilder>();
                        if (cellBuilder != null)
                            isJobDone |= cellBuilder.DoCardJob();
                    }
                    else if (type == Card.Type.Alarm)
                    {
                        CellGuardian cellGuardian = bees.Find("GuardianBee").GetComponent<CellGuardian>();
                        if (cellGuardian != null)
                            isJobDone |= cellGuardian.DoCardJob();
                    }
                    else if (type == Card.Type.Defend)
                    {
                        CellDefender cellDefender = bees.Find("DefenderBee").GetComponent<CellDefender>();
                        if (cellDefender != null)
                            isJobDone |= cellDefender.DoCardJob();
                    }


                    // A played card is handed back to the master deck by its slot id; a refused
                    // job puts it back where the drag began.
                    if (isJobDone == true)
                    {
                        transform.parent.GetComponent<Deck>().returnCardFromSlotToMasterDeck(card.slotId);
                    }
                    else
                    {
                        transform.position = startPosition;
                    }
                    return;
                }
            }
        }

        // Reached when no hit carries a Cell.
        transform.position = startPosition;
    }


    private void OnMouseEnter()
    {
        if (!isDragging)
        {
            // Hover enlarges the card to 2, above the resting 1.5.
            transform.localScale = new Vector3(2, 2, 1);
        }
    }

    private void OnMouseExit()
    {
        if (!isDragging)
        {
            transform.localScale = new Vector3(1.5f, 1.5f, 1);
        }
    }

    void addEventSystem()
    {
        GameObject myEventSystem = new GameObject("EventSystem");
        myEventSystem.AddComponent<EventSystem>();
        myEventSystem.AddComponent<StandaloneInputModule>();
    }
    #endregion
}
