/*
 * Queen bee whose qstatus cycles between WAIT and CREATE on new turns, calling CreateHoney every
 * second turn, until an enemy job sets GAMEOVER. Update shows the bee in ON, WAIT and CREATE and
 * hides it in GAMEOVER. OFF leaves it as Start set it, hidden.
 */
using UnityEngine;

public class CellQueen : MonoBehaviour
{
    public enum QueenStatus
    {
        ON = 0,
        OFF = 1,
        WAIT = 2,
        CREATE = 3,
        GAMEOVER = 4
    };

    public QueenStatus qstatus = QueenStatus.OFF;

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
        if (qstatus == QueenStatus.GAMEOVER)
        {
            HideBee();
            return;
        }

        switch (qstatus)
        {
            case QueenStatus.WAIT:
                {
                    ShowBee();
                    break;
                }

            case QueenStatus.CREATE:
                {
                    ShowBee();
                    break;
                }

            case QueenStatus.ON:
                {
                    ShowBee();
                    break;
                }
        }
    }

    /// <summary>
    /// Cards never affect the queen.
    /// </summary>
    public bool DoCardJob()
    {
        return false;
    }

    public bool DoEnemyJob()
    {
        qstatus = QueenStatus.GAMEOVER;

        return true;
    }

    /// <summary>
    /// ON moves to WAIT, WAIT to CREATE, and CREATE makes honey and goes back to WAIT. OFF stays
    /// OFF but still returns true, while GAMEOVER returns false.
    /// </summary>
    public bool OnNewTurn()
    {
        if (qstatus == QueenStatus.GAMEOVER)
            return false;

        switch (qstatus)
        {
            case QueenStatus.WAIT:
                {
                    qstatus = QueenStatus.CREATE;
                    break;
                }

            case QueenStatus.CREATE:
                {
                    CreateHoney();
                    qstatus = QueenStatus.WAIT;
                    break;
                }

            case QueenStatus.ON:
                {
                    qstatus = QueenStatus.WAIT;
                    break;
                }
        }

        return true;
    }

    void CreateHoney()
    {
        Debug.Log("Created Honey");
    }
}
