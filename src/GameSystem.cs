/*
 * Runs the turn cycle over the honeycomb cells under this object's first child. NewTurn first
 * tries to send one random hornet to attack from a random operative cell, then fires the new-turn
 * trigger on every operative cell, then draws a card from the object named "Deck". The random
 * pickers return null when there is nothing to choose, and the attacker step then does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSystem : MonoBehaviour
{

    public enum HornetStatus
    {
        IDLE,
        NEW_TURN
    }

    Transform mHoneyCombs = null;

    // Start is called before the first frame update
    void Start()
    {
        // The first child is taken as the honeycomb root; child order in the scene decides which
        // object that is.
        mHoneyCombs = transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void GetNewAttacker()
    {
        Cell randomCell = GetRandomCell();
        if (randomCell == null)
        {
            return;
        }

        Hornet randomHornet = GetRandomHornet(randomCell);

        if (randomHornet != null)
        {
            // A hornet already attacking is left alone, so that turn brings no new attacker.
            if (randomHornet.IsAttacking() == false)
            {
                randomHornet.Go();
            }
        }
    }

    public Cell GetRandomCell()
    {
        Cell[] cells = mHoneyCombs.GetComponentsInChildren<Cell>();

        List<Cell> options = new List<Cell>();

        // Selects all normal cells
        foreach (Cell cell in cells)
        {
            if (cell.isOperative())
            {
                options.Add(cell);
            }
        }

        if (options.Count == 0)
        {
            return null;
        }

        // Integer Random.Range excludes the upper bound, so any of the options can be picked with
        // equal chance.
        var option = Random.Range(0, options.Count);
        return options[option];
    }

    public Hornet GetRandomHornet(Cell sourceCell)
    {
        var hornets = sourceCell.GetTriggerableHornets();
        if (hornets.Count > 0)
        {
            var option = Random.Range(0, hornets.Count);
            Debug.Log("Choose Hornet: " + option);

            // The picked entry is passed to GetHornet to fetch the hornet itself.
            return sourceCell.GetHornet(hornets[option]);
        }
        return null;
    }

    public void NewTurn()
    {
        GetNewAttacker();

        Cell[] cells = mHoneyCombs.GetComponentsInChildren<Cell>();
        foreach (Cell cell in cells)
        {
            if (cell.isOperative())
            {
                cell.trigger_NewTurn();
            }
        }

        GameObject.Find("Deck").GetComponent<Deck>().getNewCard();
    }

}
