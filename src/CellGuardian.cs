/*
 * Guardian bee that watches its cell for attacking hornets over four turns. A card sets astatus to
 * ALARM1, and each new turn then calls CheckAlarm and steps through ALARM4 to BYE. CheckAlarm sets
 * the bee's sprite to sprAlarm or sprCheck by asking the grandparent Cell whether any hornet is
 * attacking. Update keeps the bee shown through the ALARM states.
 */
using UnityEngine;

public class CellGuardian : MonoBehaviour
{
    public enum AlarmStatus
    {
        OFF = 0,
        ALARM1 = 1,
        ALARM2 = 2,
        ALARM3 = 3,
        ALARM4 = 4,
        BYE = 5
    };

    public Sprite sprCheck;
    public Sprite sprAlarm;

    public AlarmStatus astatus;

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
        if(astatus == AlarmStatus.OFF)
        {
            HideBee();
            return;
        }

        switch (astatus)
        {
            case AlarmStatus.BYE:
                {
                    HideBee();
                    break;
                }

            case AlarmStatus.ALARM1:
                {
                    ShowBee();
                    break;
                }

            case AlarmStatus.ALARM2:
                {
                    ShowBee();
                    break;
                }

            case AlarmStatus.ALARM3:
                {
                    ShowBee();
                    break;
                }

            case AlarmStatus.ALARM4:
                {
                    ShowBee();
                    break;
                }
            
        }
    }

    /// <summary>
    /// Refused while the bee is shown; otherwise the watch restarts at ALARM1 and Update shows the
    /// bee on the next frame.
    /// </summary>
    public bool DoCardJob()
    {
        if (occupied)
            return false;

        astatus = AlarmStatus.ALARM1;

        return true;
    }

    /// <summary>
    /// An enemy cancels the watch at once, whatever stage it had reached.
    /// </summary>
    public bool DoEnemyJob()
    {
        astatus = AlarmStatus.OFF;
        HideBee();
        return true;
    }

    private void CheckAlarm()
    {
        var cell = transform.parent.parent.GetComponent<Cell>();
        var child = transform.GetChild(0);

        if (cell.HasAttackingHornets())
        {
            child.GetComponent<SpriteRenderer>().sprite = sprAlarm;
        }
        else
        {
            child.GetComponent<SpriteRenderer>().sprite = sprCheck;
        }
    }

    /// <summary>
    /// Always returns true. OFF changes nothing and BYE keeps the bee hidden. Example: a card
    /// followed by four turns runs CheckAlarm four times and ends in BYE.
    /// </summary>
    public bool OnNewTurn()
    {
        switch (astatus)
        {
            case AlarmStatus.BYE:
                {
                    HideBee();
                    break;
                }

            case AlarmStatus.ALARM1:
                {
                    CheckAlarm();
                    astatus = AlarmStatus.ALARM2;
                    break;
                }

            case AlarmStatus.ALARM2:
                {
                    CheckAlarm();
                    astatus = AlarmStatus.ALARM3;
                    break;
                }

            case AlarmStatus.ALARM3:
                {
                    CheckAlarm();
                    astatus = AlarmStatus.ALARM4;
                    break;
                }

            case AlarmStatus.ALARM4:
                {
                    CheckAlarm();
                    astatus = AlarmStatus.BYE;
                    break;
                }
        }

        return true;
    }

}
