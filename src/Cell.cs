/*
 * Each Cell is one tile of a hex board. It tracks its own life stage, passes clicks and turn
 * events to the bee components under its "bees" child, and looks up neighbouring tiles by sibling
 * name to find which directions are empty. A left click hands a card only to the bee chosen by
 * debugBee, while middle clicks and new turns reach every bee. Update runs two small state
 * machines each frame: status sends hornet 0 once and returns to IDLE over two frames, and turn
 * waits after a new turn until every hornet reports ready.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cell : MonoBehaviour
{

    /// <summary>
    /// Grid coordinates read by GetTriggerableHornets to build neighbour names such as cell_2_1;
    /// col is the x part and row the y part.
    /// </summary>
    public int row = -1;
    public int col = -1;

    /// <summary>
    /// Optional. When set, Start subscribes trigger_NewTurn to its click, so a new turn can start
    /// from the UI as well as from turn being set to NEWTURN.
    /// </summary>
    public Button buttonNewTurn;

    public enum CellStatus
    {
        IDLE = 0,
        ATTACKABLE = 1,
        CALLING = 2
    }

    public enum CellTurn
    {
        IDLE = 0,
        NEWTURN = 1,
        WAIT_SYNCHRO = 2
    }

    public enum CellLife
    {
        OFF = 0,
        BUILDING = 1,
        HONEY1 = 2,
        HONEY2 = 3,
        HONEY3 = 4
    }

    public enum DebugBeeHelper
    {
        OFF = 0,
        QUEEN = 1,
        GUARDIAN = 2,
        FIXER = 3,
        BUILDER = 4,
        DEFENDER = 5,
    }

    /// <summary>
    /// Selects the single bee that DoDropCard hands a card to; with OFF no bee receives it and the
    /// drop returns false.
    /// </summary>
    public DebugBeeHelper debugBee;

    public CellStatus status;
    public CellTurn turn;
    public CellLife life;

    /// <summary>
    /// Every life stage except OFF counts as operative, including BUILDING; HasEmptyCell and
    /// CellBuilder.DoCardJob treat a non-operative cell as empty ground.
    /// </summary>
    public bool isOperative()
    {
        return life != CellLife.OFF;
    }

    /// <summary>
    /// Sets life to OFF and deactivates the whole object, so this cell stops updating while
    /// inactive.
    /// </summary>
    public void DestroyCell()
    {
        life = CellLife.OFF;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only moves an OFF cell to BUILDING; a cell in any other stage keeps its stage.
    /// </summary>
    public void ActivateCell()
    {
        if (life == CellLife.OFF)
        {
            life = CellLife.BUILDING;
        }
    }

    /// <summary>
    /// Six slots, filled in Start from the children of the first child transform and refreshed by
    /// AllHornetsReady.
    /// </summary>
    Hornet[] mHornets = new Hornet[6];

    /// <summary>
    /// The index must be 0 to 5, and a slot holds null if no hornet was stored there.
    /// </summary>
    public Hornet GetHornet(int index)
    {
        return mHornets[index];
    }

    /// <summary>
    /// Runs every frame while the pointer is over the collider, and each GetMouseButtonDown check
    /// fires only on the frame the button goes down. Left drops a card, middle applies enemy work,
    /// right only logs.
    /// </summary>
    public void OnMouseOver()
    {
        // This method executed when mouse button is clicked
        if (Input.GetMouseButtonDown(0))
        {
            bool hasChanged = DoDropCard();

            Debug.Log("Drop Card : "+hasChanged);
        }

        if (Input.GetMouseButtonDown(1))
        {
            Debug.Log("Pressed right click.");
        }

        if (Input.GetMouseButtonDown(2))
        {
            bool hasChanged = DoEnemyWork();

            Debug.Log("Enemy Work : " + hasChanged);
        }
    }

    /// <summary>
    /// Looks up only the bee that matches debugBee under the bees child and returns that bee's
    /// DoCardJob result. At most one branch runs, so the |= chain carries a single result.
    /// </summary>
    public bool DoDropCard()
    {
        bool beeWorked = false;

        var bees = this.transform.Find("bees");

        if (debugBee == DebugBeeHelper.QUEEN)
        {
            var queen = bees.Find("QueenBee").GetComponent<CellQueen>();

            if (queen != null)
            {
                beeWorked |= queen.DoCardJob();
            }
        }

        if(debugBee == DebugBeeHelper.DEFENDER)
        {
            var defender = bees.Find("DefenderBee").GetComponent<CellDefender>();

            if (defender != null)
            {
                beeWorked |= defender.DoCardJob();
            }
        }

        if (debugBee == DebugBeeHelper.GUARDIAN)
        {
            var guardian = bees.Find("GuardianBee").GetComponent<CellGuardian>();

            if (guardian != null)
            {
                beeWorked |= guardian.DoCardJob();
                
            }
        }

        if (debugBee == DebugBeeHelper.FIXER)
        {
            var fixer = bees.Find("FixerBee").GetComponent<CellFixer>();

            if (fixer != null)
            {
                beeWorked |= fixer.DoCardJob();                
            }
        }

        if (debugBee == DebugBeeHelper.BUILDER)
        {
            var builder = bees.Find("BuilderBee").GetComponent<CellBuilder>();

            if (builder != null)
            {
                beeWorked |= builder.DoCardJob();                
            }
        }

        return beeWorked;
    }

    /// <summary>
    /// Calls DoEnemyJob on all five bees in a fixed order: queen, defender, guardian, fixer,
    /// builder. Bool |= does not short-circuit, so every bee acts even after one returns true; the
    /// result is true if any bee did.
    /// </summary>
    public bool DoEnemyWork()
    {
        bool beeWorked = false;

        var bees = this.transform.Find("bees");

        var queen = bees.Find("QueenBee").GetComponent<CellQueen>();

        if (queen != null)
        {
            beeWorked |= queen.DoEnemyJob();
        }

        var defender = bees.Find("DefenderBee").GetComponent<CellDefender>();

        if (defender != null)
        {
            beeWorked |= defender.DoEnemyJob();
        }

        var guardian = bees.Find("GuardianBee").GetComponent<CellGuardian>();

        if (guardian != null)
        {
            beeWorked |= guardian.DoEnemyJob();
        }

        var fixer = bees.Find("FixerBee").GetComponent<CellFixer>();

        if (fixer != null)
        {
            beeWorked |= fixer.DoEnemyJob();
        }

        var builder = bees.Find("BuilderBee").GetComponent<CellBuilder>();

        if (builder != null)
        {
            beeWorked |= builder.DoEnemyJob();
        }



        return beeWorked;
    }

    /// <summary>
    /// Finds the sibling named cell_x_y under the same parent. It returns true only when that
    /// sibling exists, has a Cell and is not operative, so coordinates with no matching sibling,
    /// such as off-board ones, count as not empty.
    /// </summary>
    private bool HasEmptyCell(int x, int y)
    {
        var cell = "cell_" + x + "_" + y;
        var obj = this.transform.parent.Find(cell);

        if (obj)
        {
            var go = obj.gameObject;
            if (go != null)
            {
                Cell cc = go.GetComponent<Cell>();
                if (cc != null)
                {
                    return !cc.isOperative();
                }
            }
        }

        return false;
    }

    public void getDebugList()
    {
        var hornetlist = GetTriggerableHornets();
    }

    /// <summary>
    /// Scans the children of the child named hornets and returns true at the first one whose Hornet
    /// reports IsAttacking; with no children the result is false.
    /// </summary>
    public bool HasAttackingHornets()
    {
        var hornets = transform.Find("hornets");

        int numHornets = hornets.childCount;

        for (int i=0;i< numHornets; i++)
        {
            var go = hornets.GetChild(i).gameObject;

            if (go.GetComponent<Hornet>().IsAttacking())
                return true;
        }

        return false;
    }

    /// <summary>
    /// Builds the list of direction indexes (0 to 5) whose neighbour is empty, using an offset hex
    /// layout. Odd rows look up-right and down-right, even rows up-left and down-left, so the same
    /// index names a different direction on each parity. Example: col 2, row 1 checks (1,1), (2,0),
    /// (3,0), (3,1), (3,2), (2,2) as indexes 0 to 5.
    /// </summary>
    public List<int> GetTriggerableHornets()
    {
        int x = this.col;
        int y = this.row;
        List<int> result = new List<int>();

        // Odd rows sit shifted right of even rows, which is why their diagonal neighbours are at x
        // + 1 rather than x - 1.
        if ((y % 2) != 0)
        {
            // LEFT
            if ((x > 0) && HasEmptyCell(x - 1, y))
            {
                result.Add(0);
            }

            // UP
            if ((y > 0) && HasEmptyCell(x, y - 1))
            {
                result.Add(1);
            }

            // UP RIGHT
            if ((y > 0) && (x < 4) && HasEmptyCell(x + 1, y - 1))
            {
                result.Add(2);
            }

            // RIGHT
            if (x < 4 && HasEmptyCell(x + 1, y))
            {
                result.Add(3);
            }

            // DOWN RIGHT
            if ((x < 4) && (y < 4) && HasEmptyCell(x + 1, y + 1))
            {
                result.Add(4);
            }

            // DOWN
            if ((y < 4) && HasEmptyCell(x, y + 1))
            {
                result.Add(5);
            }
        }
        else
        {
            // LEFT
            if (HasEmptyCell(x - 1, y))
            {
                result.Add(0);
            }

            // UP LEFT
            if ((x > 0) && (y > 0) && HasEmptyCell(x - 1, y - 1))
            {
                result.Add(1);
            }

            // UP 
            if ((y > 0) && HasEmptyCell(x, y - 1))
            {
                result.Add(2);
            }

            // RIGHT
            if ((x < 5) && HasEmptyCell(x + 1, y))
            {
                result.Add(3);
            }

            // DOWN
            if ((y < 4) && HasEmptyCell(x, y + 1))
            {
                result.Add(4);
            }

            // DOWN LEFT
            if ((x > 0) && (y < 4) && HasEmptyCell(x - 1, y + 1))
            {
                result.Add(5);
            }
        }

        return result;

    }



    // Start is called before the first frame update
    void Start()
    {
        // Both state machines start idle; a new turn begins only when turn is set to NEWTURN or
        // the button is clicked.
        status = CellStatus.IDLE;
        turn = CellTurn.IDLE;

        // Takes the hornet container as the first child, while HasAttackingHornets finds it by the
        // name hornets.
        var hornets = transform.GetChild(0);
        int numHornets = hornets.childCount;
        for (int i = 0; i < numHornets; i++)
        {
            mHornets[i] = hornets.GetChild(i).gameObject.GetComponent<Hornet>();
        }

        if (buttonNewTurn != null)
        {
            buttonNewTurn.onClick.AddListener(trigger_NewTurn);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Hides the tile sprite while life is OFF and shows it otherwise, checked again every
        // frame.
        if(life == CellLife.OFF)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }

        switch (status)
        {
            // An attackable cell sends hornet 0 on the first frame, then spends one frame in
            // CALLING before returning to IDLE, so the hornet is sent once for each ATTACKABLE
            // setting.
            case CellStatus.ATTACKABLE:
            {
                trigger_GoHornets(0);
                status = CellStatus.CALLING;
                break;
            }

            case CellStatus.CALLING:
            {
                    status = CellStatus.IDLE;

                break;

            }

            case CellStatus.IDLE:
                break;
        }

        switch (turn)
        {
            // trigger_NewTurn sets WAIT_SYNCHRO itself only when the hornets were ready; this case
            // sets it either way, so the cell then waits until AllHornetsReady returns true.
            case CellTurn.NEWTURN:
                {
                    trigger_NewTurn();
                    turn = CellTurn.WAIT_SYNCHRO;

                    break;
                }

            case CellTurn.WAIT_SYNCHRO:
                {

                    if (AllHornetsReady())
                    {
                        turn = CellTurn.IDLE;
                    }

                    break;
                }

            case CellTurn.IDLE:
                break;
        }

    }

    /// <summary>
    /// The index is not checked and must point to a filled mHornets slot.
    /// </summary>
    public void trigger_GoHornets(int index)
    {
        mHornets[index].Go();
    }

    /// <summary>
    /// Reads each hornet into mHornets again before asking IsReady and stops at the first one that
    /// is not ready; with no hornet children it returns true.
    /// </summary>
    public bool AllHornetsReady()
    {
        bool flag = true;

        var hornets = transform.GetChild(0);
        int numHornets = hornets.childCount;
        for (int i = 0; i < numHornets; i++)
        {
            mHornets[i] = hornets.GetChild(i).gameObject.GetComponent<Hornet>();
            flag &= mHornets[i].IsReady();
            
            if (!flag)
                return false;
        }

        return flag;
    }

    /// <summary>
    /// Gives all five bees their OnNewTurn in a fixed order. Then, only if every hornet is ready,
    /// it advances each hornet and enters WAIT_SYNCHRO; otherwise the hornets are left unchanged
    /// this turn.
    /// </summary>
    public void trigger_NewTurn()
    {
        bool beeWorked = false;

        var bees = this.transform.Find("bees");

        var queen = bees.Find("QueenBee").GetComponent<CellQueen>();
        if (queen != null)
        {
            beeWorked |= queen.OnNewTurn();
        }

        var defender = bees.Find("DefenderBee").GetComponent<CellDefender>();
        if (defender != null)
        {
            beeWorked |= defender.OnNewTurn();
        }

        var guardian = bees.Find("GuardianBee").GetComponent<CellGuardian>();
        if (guardian != null)
        {
            beeWorked |= guardian.OnNewTurn();
        }

        var fixer = bees.Find("FixerBee").GetComponent<CellFixer>();
        if (fixer != null)
        {
            beeWorked |= fixer.OnNewTurn();
        }

        var builder = bees.Find("BuilderBee").GetComponent<CellBuilder>();
        if (builder != null)
        {
            beeWorked |= builder.OnNewTurn();
        }

        if (AllHornetsReady())
        {
            int numHornets = transform.GetChild(0).childCount;
            for (int i = 0; i < numHornets; i++)
            {
                Debug.Log("New turn Hornet "+i);
                mHornets[i].OnNewTurn();
            }

            turn = CellTurn.WAIT_SYNCHRO;
        }
        else
        {
            Debug.Log("Bees not ready");
        }
    }
}
