/*
 * Defender bee that absorbs enemy hits. A card sets it to DEFEND3, each enemy job drops it one
 * level, and the third hit sends it to BYE, where Update hides it. Update shows the bee in any
 * DEFEND state and hides it in OFF and BYE.
 */
using UnityEngine;

public class CellDefender : MonoBehaviour
{

    public enum DefenderStatus
    {
        OFF = 0,
        DEFEND1 = 1,
        DEFEND2 = 2,
        DEFEND3 = 3,
        BYE = 4
    };

    public DefenderStatus dstatus;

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
        if (dstatus == DefenderStatus.OFF)
        {
            HideBee();
            return;
        }

        switch (dstatus)
        {
            case DefenderStatus.BYE:
                {
                    HideBee();
                    break;
                }

            case DefenderStatus.DEFEND3:
                {
                    ShowBee();
                    break;
                }

            case DefenderStatus.DEFEND2:
                {
                    ShowBee();
                    break;
                }

            case DefenderStatus.DEFEND1:
                {
                    ShowBee();
                    break;
                }
        }
    }

    /// <summary>
    /// Refused while the bee is shown; otherwise the defender resets to full strength at DEFEND3,
    /// even from BYE.
    /// </summary>
    public bool DoCardJob()
    {
        if (occupied)
            return false;

        dstatus = DefenderStatus.DEFEND3;

        return true;
    }

    /// <summary>
    /// Always returns true. OFF and BYE are left as they are, so an enemy on an undefended cell
    /// changes nothing here.
    /// </summary>
    public bool DoEnemyJob()
    {
        switch(dstatus)
        {
            case DefenderStatus.DEFEND3:
                {
                    dstatus = DefenderStatus.DEFEND2;
                    break;
                }

            case DefenderStatus.DEFEND2:
                {
                    dstatus = DefenderStatus.DEFEND1;
                    break;
                }

            case DefenderStatus.DEFEND1:
                {
                    dstatus = DefenderStatus.BYE;
                    break;
                }
        }

        return true;
    }

    /// <summary>
    /// New turns leave the defender unchanged.
    /// </summary>
    public bool OnNewTurn()
    {
        return true;
    }

}
