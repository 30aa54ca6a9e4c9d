/*
 * Plays the scene through the same Commands a typed session uses, then reads script fields, sprite
 * names and transforms to check each card's job, raids and turns. The helpers in Play rebuild and
 * seed the scene and capture the console around Commands.Run, so printed logs can be asserted.
 * They also look objects up by the paths Commands.Find takes. Scene, input and Random are static,
 * so parallel tests are turned off and each test begins with Start, which clears the engine. The
 * expected deals and raids hold only for the seeds used: 1, 2 and 5.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the start's scene with the start's own commands, seeded so that each run deals and raids alike.</summary>
public abstract class Play
{
    // Seed 1 deals Defend1, Repair1, Alarm2, Honey1 and its first New Turn launches hornet3 of cell_0_1.
    // Seed 2 deals Build2, Defend2, Repair2, Repair1 and its first New Turn launches hornet4 of cell_1_0.
    protected static void Start(int seed)
    {
        // Also used mid-test to replay from scratch with another seed.
        Scene.Start(seed);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected static string Run(params string[] lines)
    {
        // Console.Out is swapped so Debug.Log lines and Commands' error messages land in the
        // returned string.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string line in lines)
            {
                Commands.Run(line);
            }
        }
        finally
        {
            // The real console comes back even if a command throws, or later tests would write
            // into a dead writer.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>New Turn, then frames enough for any flight to end.</summary>
    protected static string Turn()
    {
        // Pressing runs one frame, then 30 frames of 0.02 s make 0.6 s, more than the 0.5 s each
        // hornet takes to arrive.
        return Run("press NewTurn", "frames 30");
    }

    protected static T Get<T>(string path)
    {
        // An unknown path throws from Find; a missing component gives null.
        return Commands.Find(path).GetComponent<T>();
    }

    protected static bool Shown(string bee)
    {
        // Child 0 is the picture Scene gives every bee; only its own active flag is read, not its
        // parents'.
        return Commands.Find(bee).transform.GetChild(0).gameObject.activeSelf;
    }

    protected static void At(Vector3 expected, Transform transform)
    {
        // Only x and y are compared, to three decimal places; z is left free.
        Assert.Equal(expected.x, transform.position.x, 3);
        Assert.Equal(expected.y, transform.position.y, 3);
    }

    /// <summary>
    /// Read again on every use, so it follows the live deck.
    /// </summary>
    protected static Deck Deck => Get<Deck>("Deck");
}

public class JobTests : Play
{
    [Fact]
    public void Deal_FillsEachSlotWithAUsableCard()
    {
        Start(1);
        for (int i = 0; i < 4; i++)
        {
            Card card = Deck.CardsSlot[i];
            Assert.Equal(i, card.slotId);
            Assert.False(card.Unusable);
            Assert.Equal("Deck", card.transform.parent.name);
            // A dealt card sits exactly at its slot's world position.
            Assert.Equal(Commands.Find("Slot" + i).transform.position, card.transform.position);
        }
    }

    [Fact]
    public void Hover_GrowsACardAndSetsItBack()
    {
        Start(1);
        // Seed 1 deals Defend1, so it can be hovered; growing to 2 and back to 1.5 needs a frame
        // each, which hover runs.
        Run("hover Defend1");
        Assert.Equal(2f, Commands.Find("Defend1").transform.localScale.x);
        Run("hover none");
        Assert.Equal(1.5f, Commands.Find("Defend1").transform.localScale.x);
    }

    [Fact]
    public void Repair_RaisesTheCellTurnByTurnAndRefusesABusyFixer()
    {
        Start(2);
        // Seed 2 puts Repair2 in slot 2; once used, it goes back to the master deck and its slot
        // stays empty until the next deal.
        Run("drag Slot2 cell_0_0");
        CellFixer fixer = Get<CellFixer>("cell_0_0/bees/FixerBee");
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY2, fixer.fstatus);
        Assert.True(Shown("cell_0_0/bees/FixerBee"));
        Assert.Equal("honey2", Get<SpriteRenderer>("cell_0_0").sprite.name);
        Assert.Equal("MasterDeck", Commands.Find("Repair2").transform.parent.name);
        Assert.Null(Deck.CardsSlot[2]);

        // The fixer is still busy, so Repair1 is refused and returns to Slot3's position.
        Run("drag Slot3 cell_0_0");
        Assert.Equal("Repair1", Deck.CardsSlot[3].name);
        Assert.Equal(Commands.Find("Slot3").transform.position, Commands.Find("Repair1").transform.position);

        // Each turn lifts the fixer a level until, two turns on, it is done and hidden.
        Turn();
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY3, fixer.fstatus);
        Turn();
        Assert.False(Shown("cell_0_0/bees/FixerBee"));
    }

    [Fact]
    public void Defend_RefusesASecondCardAndFallsALevelEachRaid()
    {
        // The first Defend card is taken and starts at DEFEND3; the second is refused and stays in
        // slot 1.
        Start(5);
        Run("drag Slot0 cell_0_0", "drag Slot1 cell_0_0");
        CellDefender defender = Get<CellDefender>("cell_0_0/bees/DefenderBee");
        Assert.Equal(CellDefender.DefenderStatus.DEFEND3, defender.dstatus);
        Assert.True(Shown("cell_0_0/bees/DefenderBee"));
        Assert.Equal("Defend1", Deck.CardsSlot[1].name);

        // Mouse button 2 on a cell acts as a raid, as the debug mouse test shows; each raid lowers
        // the defender a level and the last sends it away.
        Run("click cell_0_0 2");
        Assert.Equal(CellDefender.DefenderStatus.DEFEND2, defender.dstatus);
        Run("set cell_0_0/bees/DefenderBee dstatus DEFEND1", "click cell_0_0 2");
        Assert.Equal(CellDefender.DefenderStatus.BYE, defender.dstatus);
    }

    [Fact]
    public void Alarm_ShowsAttacksLeavesAfterFourTurnsAndFallsToARaid()
    {
        Start(1);
        // The Alarm card goes to cell_0_1, which seed 1's first New Turn raids. cell_0_0's
        // guardian is set working through the debug mouse's left click.
        Run("drag Slot2 cell_0_1", "set cell_0_0 debugBee GUARDIAN", "click cell_0_0 0");
        CellGuardian raided = Get<CellGuardian>("cell_0_1/bees/GuardianBee");
        Assert.Equal(CellGuardian.AlarmStatus.ALARM1, raided.astatus);
        Assert.True(Shown("cell_0_1/bees/GuardianBee"));
        SpriteRenderer picture = Commands.Find("cell_0_1/bees/GuardianBee").transform.GetChild(0).GetComponent<SpriteRenderer>();

        // The guardian's picture alternates between check and alarm turn by turn.
        Turn();
        Assert.Equal("check", picture.sprite.name);
        Turn();
        Assert.Equal("alarm", picture.sprite.name);
        Turn();
        Assert.Equal(CellGuardian.AlarmStatus.OFF, raided.astatus);
        Turn();
        Assert.Equal(CellGuardian.AlarmStatus.BYE, Get<CellGuardian>("cell_0_0/bees/GuardianBee").astatus);
    }

    [Fact]
    public void Build_TurnsTheEmptySlotIntoACell()
    {
        Start(2);
        // A Build card on a cell that already exists is refused and stays in slot 0.
        Run("drag Slot0 cell_1_0");
        Assert.Equal("Build2", Deck.CardsSlot[0].name);

        Run("drag Slot0 cell_1_1");
        CellBuilder builder = Get<CellBuilder>("cell_1_1/bees/BuilderBee");
        Cell cell = Get<Cell>("cell_1_1");
        Assert.Equal(CellBuilder.BuilderStatus.BUILDING1, builder.bstatus);
        Assert.True(Shown("cell_1_1/bees/BuilderBee"));
        Assert.Equal(Cell.CellLife.BUILDING, cell.life);
        Assert.Equal("build1", Get<SpriteRenderer>("cell_1_1").sprite.name);
        Assert.Empty(Get<Cell>("cell_1_0").GetTriggerableHornets());

        // Two turns reach BUILDING3 and the third completes the cell.
        Turn();
        Turn();
        Assert.Equal(CellBuilder.BuilderStatus.BUILDING3, builder.bstatus);
        Turn();
        Assert.Equal(CellBuilder.BuilderStatus.COMPLETE, builder.bstatus);
        Assert.Equal("built", Get<SpriteRenderer>("cell_1_1").sprite.name);
        Assert.False(Shown("cell_1_1/bees/BuilderBee"));
    }

    [Fact]
    public void Mistakes_SendTheCardBackAndLeaveTheDeck()
    {
        Start(1);
        // Cloned so the check compares with the deal as it was, not the live array the drags may
        // change.
        Card[] dealt = (Card[])Deck.CardsSlot.Clone();
        // Three wrong moves: a card onto a busy-free cell it cannot serve, a drop on empty space,
        // and a card onto the empty cell.
        Run("drag Slot3 cell_0_0", "drag Slot0 none", "drag Slot1 cell_1_1");
        Assert.Equal(dealt, Deck.CardsSlot);
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(Commands.Find("Slot" + i).transform.position, dealt[i].transform.position);
        }
    }

    [Fact]
    public void NewTurn_LaunchesAHornetRunsEveryCellAndDeals()
    {
        Start(1);
        // New Turn moves the repaired fixer on, runs the queen from ON to WAIT, and refills the
        // used slot.
        Run("drag Slot1 cell_0_0", "press NewTurn");
        Assert.True(Get<Hornet>("cell_0_1/hornets/hornet3").IsAttacking());
        Assert.Equal(CellQueen.QueenStatus.WAIT, Get<CellQueen>("cell_1_0/bees/QueenBee").qstatus);
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY3, Get<CellFixer>("cell_0_0/bees/FixerBee").fstatus);
        Assert.Equal(1, Deck.CardsSlot[1].slotId);

        // Once raids have destroyed every cell, a New Turn still deals.
        Start(2);
        // cell_1_1 is left out because it starts with no honey to destroy.
        Run("drag Slot2 cell_0_0", "click cell_0_0 2");
        foreach (string cell in new[] { "cell_0_0", "cell_0_1", "cell_1_0", "cell_2_0", "cell_2_1" })
        {
            Run("click " + cell + " 2", "click " + cell + " 2");
        }
        Run("press NewTurn");
        Assert.Equal(2, Deck.CardsSlot[2].slotId);
    }

    [Fact]
    public void Raid_FliesInOneTurnStealsOnTheNextAndHides()
    {
        Start(2);
        // The hornet seed 2's first New Turn launches.
        Hornet hornet = Get<Hornet>("cell_1_0/hornets/hornet4");
        Vector3 home = hornet.transform.position;
        CellFixer fixer = Get<CellFixer>("cell_1_0/bees/FixerBee");

        // The first turn only launches it, so it is still at home; it reaches the cell on the
        // second.
        Turn();
        Assert.True(hornet.gameObject.activeSelf);
        At(home, hornet.transform);
        Turn();
        Assert.Equal(Hornet.HornetStatus.ARRIVED, hornet.status);
        At(Commands.Find("cell_1_0").transform.position, hornet.transform);
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY1, fixer.fstatus);

        // One frame after the third New Turn the honey is gone and the hornet has turned 180
        // degrees; 30 frames later it is back home and hidden.
        Run("press NewTurn", "frames 1");
        Assert.Equal(CellFixer.FixHoneyStatus.DESTROYED, fixer.fstatus);
        Assert.Equal(180f, hornet.transform.rotation.eulerAngles.z);
        Run("frames 30");
        Assert.False(hornet.gameObject.activeSelf);
        At(home, hornet.transform);
        Assert.False(hornet.IsAttacking());
    }

    [Fact]
    public void Queen_CreatesHoneyEveryOtherTurnUntilARaidEndsHer()
    {
        Start(2);
        CellQueen queen = Get<CellQueen>("cell_1_0/bees/QueenBee");
        Assert.Equal(CellQueen.QueenStatus.ON, queen.qstatus);
        // Her cell is the one seed 2's raid empties on the third New Turn, as the raid test shows,
        // so she creates honey once and then stops.
        Assert.DoesNotContain("Created Honey", Turn());
        Assert.Equal(CellQueen.QueenStatus.WAIT, queen.qstatus);
        Assert.DoesNotContain("Created Honey", Turn());
        Assert.Equal(CellQueen.QueenStatus.CREATE, queen.qstatus);
        Assert.Contains("Created Honey", Turn());
        Assert.Equal(CellQueen.QueenStatus.GAMEOVER, queen.qstatus);
        Assert.False(Shown("cell_1_0/bees/QueenBee"));
        Assert.DoesNotContain("Created Honey", Turn() + Turn());
    }

    [Fact]
    public void DebugMouse_DoesTheBeesCardJobTheRaidAndTheRightClick()
    {
        Start(1);
        // Left click does the chosen bee's card job: a first repair is taken, a second refused
        // while the fixer is busy.
        Run("set cell_2_0 debugBee FIXER");
        Assert.Contains("Drop Card : True", Run("click cell_2_0 0"));
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY2, Get<CellFixer>("cell_2_0/bees/FixerBee").fstatus);
        Assert.Contains("Drop Card : False", Run("click cell_2_0 0"));
        // Button 2 is the raid and lowers the fixer a level; button 1 only logs.
        Assert.Contains("Enemy Work : True", Run("click cell_2_0 2"));
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY1, Get<CellFixer>("cell_2_0/bees/FixerBee").fstatus);
        Assert.Contains("Pressed right click.", Run("click cell_2_0 1"));
    }

    [Fact]
    public void CellButton_RunsThatCellsTurnAlone()
    {
        Start(1);
        // The cell button belongs to cell_0_0 alone, so its fixer advances while cell_1_0's queen
        // stays ON.
        Run("drag Slot1 cell_0_0", "press CellTurn");
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY3, Get<CellFixer>("cell_0_0/bees/FixerBee").fstatus);
        Assert.Equal(CellQueen.QueenStatus.ON, Get<CellQueen>("cell_1_0/bees/QueenBee").qstatus);
    }

    [Fact]
    public void Inspector_LaunchesHornetZeroAndRunsTheCellsTurn()
    {
        Start(1);
        // Each set takes effect at the next frame, which the test runs by hand.
        Run("set cell_2_1 status ATTACKABLE", "frames 1");
        Assert.True(Get<Hornet>("cell_2_1/hornets/hornet0").IsAttacking());

        Assert.Contains("New turn Hornet 0", Run("set cell_2_1 turn NEWTURN", "frames 1"));
        Cell cell = Get<Cell>("cell_2_1");
        Assert.Equal(Cell.CellTurn.WAIT_SYNCHRO, cell.turn);
        Run("frames 2");
        Assert.Equal(Cell.CellTurn.IDLE, cell.turn);

        // Set while a hornet is in flight, the turn runs once and waits for it.
        Start(2);
        // Three frames of 0.02 s after the second press leave the hornet well short of its 0.5 s
        // flight when the turn is set.
        Run("press NewTurn", "frames 30", "press NewTurn", "frames 3", "set cell_1_0 turn NEWTURN", "frames 5");
        Assert.Equal(CellQueen.QueenStatus.WAIT, Get<CellQueen>("cell_1_0/bees/QueenBee").qstatus);
        Assert.Equal(Cell.CellTurn.WAIT_SYNCHRO, Get<Cell>("cell_1_0").turn);
    }
}
