/*
 * Tests game rules through the Play base, which starts a game, runs text commands and fetches
 * scene objects by path. One test checks which hornet indexes each cell can trigger, one walks a
 * fixer bee from FIXHONEY3 down to a destroyed and then inactive cell, and one checks that fifty
 * draws with four cards marked unusable all give Build2.
 */
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void TriggerableHornets_AreThoseFacingTheEmptySlot()
    {
        Start(1);
        Assert.Empty(Get<Cell>("cell_0_0").GetTriggerableHornets());
        Assert.Equal(new[] { 4 }, Get<Cell>("cell_1_0").GetTriggerableHornets());
        Assert.Equal(new[] { 5 }, Get<Cell>("cell_2_0").GetTriggerableHornets());
        Assert.Equal(new[] { 3 }, Get<Cell>("cell_0_1").GetTriggerableHornets());
        Assert.Equal(new[] { 0 }, Get<Cell>("cell_2_1").GetTriggerableHornets());
    }

    [Fact]
    public void Fixer_RisesByCardsAndTurnsAndFallsByRaidsToADestroyedCell()
    {
        Start(1);
        CellFixer fixer = Get<CellFixer>("cell_0_0/bees/FixerBee");
        Run("set cell_0_0 debugBee FIXER", "click cell_0_0 0", "press CellTurn");
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY3, fixer.fstatus);
        Run("press CellTurn");
        Assert.False(fixer.occupied);
        Assert.Contains("Drop Card : True", Run("click cell_0_0 0"));
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY3, fixer.fstatus);

        // Two clicks at index 2 lower the status from FIXHONEY3 to FIXHONEY1, and a third reaches
        // DESTROYED.
        Run("click cell_0_0 2", "click cell_0_0 2");
        Assert.Equal(CellFixer.FixHoneyStatus.FIXHONEY1, fixer.fstatus);
        Run("click cell_0_0 2");
        Assert.Equal(CellFixer.FixHoneyStatus.DESTROYED, fixer.fstatus);
        Assert.Equal("destroyed", Get<SpriteRenderer>("cell_0_0").sprite.name);
        Assert.Contains("Drop Card : False", Run("click cell_0_0 0"));
        // After DESTROYED, one more click at index 2 deactivates the cell's object.
        Run("click cell_0_0 2");
        Assert.False(Commands.Find("cell_0_0").activeSelf);
    }

    [Fact]
    public void MasterDeck_NeverDealsAnUnusableCard()
    {
        Start(1);
        foreach (string name in new[] { "Repair2", "Defend2", "Alarm1", "Build1" })
        {
            Run("set " + name + " Unusable true");
        }
        MasterDeck masterDeck = Get<MasterDeck>("MasterDeck");
        // Fifty draws make it unlikely that an unusable card is missed by chance.
        for (int i = 0; i < 50; i++)
        {
            Assert.Equal("Build2", masterDeck.ChooseRandomCard().name);
        }
    }
}
