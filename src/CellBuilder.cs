/*
 * Drives the builder bee that raises a new tile on an empty cell. Its bstatus runs OFF, BUILDING1
 * to BUILDING3, COMPLETE, BYE: a card starts the work, each new turn moves it one stage, and every
 * frame Update shows the matching construction sprite on the grandparent cell. occupied follows
 * whether the bee's first child is shown and gates both cards and turns. An enemy resets the
 * builder to OFF and deactivates the cell.
 */
using UnityEngine;

public class CellBuilder : MonoBehaviour
{

    public Sprite sprBuild1;
    public Sprite sprBuild2;
    public Sprite sprBuild3;
    public Sprite sprBuildCompleted;

    public enum BuilderStatus
    {
        OFF = 0,
        BUILDING1 = 1,
        BUILDING2 = 2,
        BUILDING3 = 3,
        COMPLETE = 4,
        BYE = 5
    }

    public BuilderStatus bstatus;

    public bool occupied;

    // Start is called before the first frame update
    void Start()
    {
        HideBee();
    }

    void ShowBee()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        occupied = true;
    }

    void HideBee()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        occupied = false;
    }

    // Update is called once per frame
    void Update()
    {
        // OFF returns early, so the builder stays hidden and the cell's sprite and active state
        // are left alone.
        if(bstatus == BuilderStatus.OFF)
        {
            HideBee();
            return;
        }

        switch (bstatus)
        {
            case BuilderStatus.BYE:
                {
                    HideBee();
                    break;
                }

            case BuilderStatus.BUILDING1:
                {
                    // transform.parent.parent is the cell, because the builder sits under the
                    // cell's bees child.
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprBuild1;

                    ShowCell();
                    ShowBee();
                    break;
                }

            case BuilderStatus.BUILDING2:
                {
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprBuild2;

                    ShowCell();
                    ShowBee();
                    break;
                }

            case BuilderStatus.BUILDING3:
                {
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprBuild3;

                    ShowCell();
                    ShowBee();
                    break;
                }

            // COMPLETE shows the finished sprite but hides the bee, which also clears occupied.
            case BuilderStatus.COMPLETE:
                {
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprBuildCompleted;

                    ShowCell();
                    HideBee();
                    break;
                }
        }
    }

    public void HideCell()
    {
        transform.parent.parent.gameObject.SetActive(false);
    }

    public void ShowCell()
    {
        transform.parent.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Accepts a card only when no builder bee is shown and the cell is not operative. From OFF it
    /// starts BUILDING1 and calls ActivateCell, after which isOperative is true and the second
    /// guard rejects further cards. A card in BUILDING3 moves straight to BYE without passing
    /// COMPLETE.
    /// </summary>
    public bool DoCardJob()
    {
        if (occupied)
            return false;

        var cc = transform.parent.parent.gameObject.GetComponent<Cell>();
        if (cc.isOperative())
            return false;

        switch (bstatus)
        {
            case BuilderStatus.OFF:
                {
                    bstatus = BuilderStatus.BUILDING1;
                    ShowBee();
                    cc.ActivateCell();
                    break;
                }

            case BuilderStatus.BUILDING1:
                {
                    bstatus = BuilderStatus.BUILDING2;
                    ShowBee();
                    break;
                }

            case BuilderStatus.BUILDING2:
                {
                    bstatus = BuilderStatus.BUILDING3;
                    ShowBee();
                    break;
                }

            case BuilderStatus.BUILDING3:
                {
                    bstatus = BuilderStatus.BYE;
                    ShowBee();
                    break;
                }

            case BuilderStatus.BYE:
                {
                    HideBee();
                    return false;
                }
        }

        return true;
    }

    /// <summary>
    /// Always succeeds: the builder returns to OFF and the cell object is deactivated, whatever
    /// stage the work had reached.
    /// </summary>
    public bool DoEnemyJob()
    {
        bstatus = BuilderStatus.OFF;
        HideBee();
        HideCell();
        return true;
    }

    /// <summary>
    /// Advances one stage per turn while the bee is shown. COMPLETE and BYE both end at BYE with
    /// the bee hidden and return false. Example: BUILDING1 reaches COMPLETE after three turns.
    /// </summary>
    public bool OnNewTurn()
    {
        if (!occupied)
            return false;

        switch (bstatus)
        {
            case BuilderStatus.BUILDING1:
                {
                    bstatus = BuilderStatus.BUILDING2;
                    break;
                }

            case BuilderStatus.BUILDING2:
                {
                    bstatus = BuilderStatus.BUILDING3;
                    break;
                }

            case BuilderStatus.BUILDING3:
                {
                    bstatus = BuilderStatus.COMPLETE;
                    break;
                }

            case BuilderStatus.COMPLETE:
                {
                    bstatus = BuilderStatus.BYE;
                    HideBee();
                    return false;
                }

            case BuilderStatus.BYE:
                {
                    bstatus = BuilderStatus.BYE;
                    HideBee();
                    return false;
                }
        }

        return true;
    }
}
