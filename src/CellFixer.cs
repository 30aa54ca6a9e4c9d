/*
 * Fixer bee tied to the honey level of its grandparent cell. fstatus holds the level (FIXHONEY1 to
 * FIXHONEY3, plus DESTROYED and OFF), and Update paints the cell's sprite from it each frame.
 * Cards, and new turns while the bee is present, raise the level toward FIXHONEY3. Each enemy job
 * lowers it one step, passing through DESTROYED before OFF deactivates the cell.
 */
using UnityEngine;

public class CellFixer : MonoBehaviour
{
    public Sprite sprHoney1;
    public Sprite sprHoney2;
    public Sprite sprHoney3;
    public Sprite sprHoneyDestroyed;

    public enum FixHoneyStatus
    {
        OFF = 0,
        FIXHONEY1 = 1,
        FIXHONEY2 = 2,
        FIXHONEY3 = 3,
        DESTROYED = 4,
        BYE = 5
    };

    /// <summary>
    /// Starts at FIXHONEY1; Start also raises an OFF value to FIXHONEY1 when the cell is operative.
    /// </summary>
    public FixHoneyStatus fstatus = FixHoneyStatus.FIXHONEY1;

    public bool occupied;

    // Start is called before the first frame update
    void Start()
    {
        if(transform.parent.parent.GetComponent<Cell>().isOperative())
        {
            if (fstatus == FixHoneyStatus.OFF)
            {
                fstatus = FixHoneyStatus.FIXHONEY1;
            }
        }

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
        // OFF returns before the switch, leaving the sprite as last set.
        if (fstatus == FixHoneyStatus.OFF)
        {
            HideBee();
            return;
        }

        switch (fstatus)
        {
            case FixHoneyStatus.FIXHONEY1:
                {
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprHoney1;

                    break;
                }

            case FixHoneyStatus.FIXHONEY2:
                {
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprHoney2;

                    break;
                }

            case FixHoneyStatus.FIXHONEY3:
                {
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprHoney3;

                    break;
                }

            case FixHoneyStatus.DESTROYED:
                {
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprHoneyDestroyed;

                    break;
                }

            case FixHoneyStatus.OFF:
                {
                    transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprHoneyDestroyed;

                    transform.parent.parent.GetComponent<Cell>().DestroyCell();
                    HideBee();
                    break;
                }
        }
    }

    /// <summary>
    /// Paints the destroyed sprite, hides the bee and deactivates the whole cell object.
    /// </summary>
    public void DestroyCell()
    {
        transform.parent.parent.gameObject.GetComponent<SpriteRenderer>().sprite = sprHoneyDestroyed;

        HideBee();

        transform.parent.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Always returns true. Any fixer bee leaves first, then the level drops one step: FIXHONEY3 to
    /// 2, 2 to 1, 1 to DESTROYED, and DESTROYED to OFF with the cell deactivated. Example: from
    /// FIXHONEY2, three enemy jobs remove the cell.
    /// </summary>
    public bool DoEnemyJob()
    {
        HideBee();

        switch(fstatus)
        {
            case FixHoneyStatus.FIXHONEY1:
                {
                    fstatus = FixHoneyStatus.DESTROYED;
                    HideBee();
                    break;
                }

            case FixHoneyStatus.FIXHONEY2:
                {
                    fstatus = FixHoneyStatus.FIXHONEY1;
                    HideBee();
                    break;
                }

            case FixHoneyStatus.FIXHONEY3:
                {
                    fstatus = FixHoneyStatus.FIXHONEY2;
                    HideBee();
                    break;
                }

            case FixHoneyStatus.DESTROYED:
                {
                    fstatus = FixHoneyStatus.OFF;
                    DestroyCell();
                    break;
                }
        }

        return true;
    }

    /// <summary>
    /// Needs no bee present and a level that is still alive. Each accepted card raises the level
    /// one step and shows the bee; at FIXHONEY3 the bee appears without a change. OFF and DESTROYED
    /// refuse repair.
    /// </summary>
    public bool DoCardJob()
    {
        if (occupied)
            return false;

        switch (fstatus)
        {
            case FixHoneyStatus.FIXHONEY1:
                {
                    fstatus = FixHoneyStatus.FIXHONEY2;
                    ShowBee();
                    break;
                }

            case FixHoneyStatus.FIXHONEY2:
                {
                    fstatus = FixHoneyStatus.FIXHONEY3;
                    ShowBee();
                    break;
                }

            case FixHoneyStatus.FIXHONEY3:
                {
                    ShowBee();
                    break;
                }

            case FixHoneyStatus.OFF:
            case FixHoneyStatus.DESTROYED:
                {
                    return false;
                }
        }

        return true;
    }
    
    /// <summary>
    /// Acts only while the bee is shown: each turn raises the level one step, and at FIXHONEY3 the
    /// bee leaves and false is returned. Example: a card at FIXHONEY1 gives FIXHONEY2, the next
    /// turn gives FIXHONEY3, and the turn after that dismisses the bee.
    /// </summary>
    public bool OnNewTurn()
    {
        if (!occupied)
            return false;

        switch (fstatus)
        {
            case FixHoneyStatus.FIXHONEY1:
                {
                    fstatus = FixHoneyStatus.FIXHONEY2;
                    break;
                }

            case FixHoneyStatus.FIXHONEY2:
                {
                    fstatus = FixHoneyStatus.FIXHONEY3;
                    break;
                }

            case FixHoneyStatus.FIXHONEY3:
                {
                    fstatus = FixHoneyStatus.FIXHONEY3;
                    HideBee();
                    return false;
                }
        }

        return true;
    }

}
