/*
 * Builds the whole game scene from code and hands the first frame to the scripts. It makes a
 * camera, an event system, a GameSystem over a 3 by 2 grid of honeycomb cells, a four-slot deck, a
 * master deck of ten cards and two buttons. Each cell gets six hornets around it and five named
 * bees. cell_1_1 starts empty with only a builder script; the others start with honey and
 * defender, guardian and fixer scripts, and cell_1_0 alone gets a queen. Commands and tests reach
 * objects by these names and paths, so renaming one breaks them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scene of the game in code, with the public fields set as the inspector would.
/// The start and the tests both play this one scene.
/// </summary>
public static class Scene
{
    // Hornet i waits on the side of its cell that index i names in Cell.GetTriggerableHornets:
    // left, up left, up right, right, down right, down left.
    static readonly Vector3[] HornetPlaces =
    {
        new Vector3(-1, 0, -0.5f), new Vector3(-0.5f, 0.9f, -0.5f), new Vector3(0.5f, 0.9f, -0.5f),
        new Vector3(1, 0, -0.5f), new Vector3(0.5f, -0.9f, -0.5f), new Vector3(-0.5f, -0.9f, -0.5f)
    };

    /// <summary>
    /// CreateCell looks bees up by these names, and each bee gets a "picture" child first, which
    /// tests read as child 0 to tell whether the bee is shown.
    /// </summary>
    static readonly string[] BeeNames = { "QueenBee", "DefenderBee", "GuardianBee", "FixerBee", "BuilderBee" };

    /// <summary>The start: builds the scene, seeds Random when a seed is given, then runs one frame.</summary>
    public static void Start(int? seed)
    {
        Build();
        if (seed != null)
        {
            // Seeding comes after Build and before the frame, so the scripts' Start in that first
            // frame already draws from the seeded generator; with no seed, Random keeps whatever
            // state it had.
            Random.InitState(seed.Value);
        }
        Engine.Frame();
    }

    public static void Build()
    {
        // Tests call Start again and again, so the previous scene and any held mouse buttons must
        // go first.
        Engine.Clear();

        Create("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();

        GameObject eventSystem = Create("EventSystem", null, Vector3.zero);
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<StandaloneInputModule>();

        GameObject gameSystem = Create("GameSystem", null, Vector3.zero);
        GameSystem system = gameSystem.AddComponent<GameSystem>();
        GameObject honeyCombs = Create("HoneyCombs", gameSystem, Vector3.zero);
        // Rows are y and columns x, named cell_x_y; odd rows shift right by half a cell, so
        // cell_1_1 sits at (1.5, -0.9) and cell_2_0 at (2, 0).
        for (int y = 0; y < 2; y++)
        {
            for (int x = 0; x < 3; x++)
            {
                CreateCell(honeyCombs, x, y);
            }
        }

        GameObject deck = Create("Deck", null, new Vector3(0, -3, -1));
        for (int i = 0; i < 4; i++)
        {
            // Slots are 2.5 apart under the deck at (0, -3, -1), so Slot3 ends at world (7.5, -3,
            // -1).
            Create("Slot" + i, deck, new Vector3(2.5f * i, 0, 0));
        }

        GameObject masterDeck = Create("MasterDeck", null, new Vector3(10, 0, -1));
        masterDeck.AddComponent<MasterDeck>();
        // The deck is wired to the master deck before its cards exist; nothing uses them until the
        // first frame runs the scripts' Start.
        deck.AddComponent<Deck>().MasterDeckGO = masterDeck;
        CreateCard(masterDeck, "Repair1", Card.Type.Repair);
        CreateCard(masterDeck, "Repair2", Card.Type.Repair);
        CreateCard(masterDeck, "Defend1", Card.Type.Defend);
        CreateCard(masterDeck, "Defend2", Card.Type.Defend);
        CreateCard(masterDeck, "Alarm1", Card.Type.Alarm);
        CreateCard(masterDeck, "Alarm2", Card.Type.Alarm);
        CreateCard(masterDeck, "Build1", Card.Type.Build);
        CreateCard(masterDeck, "Build2", Card.Type.Build);
        CreateCard(masterDeck, "Honey1", Card.Type.Honey);
        // Only this card is flagged unusable; the deal test checks that no dealt card ever is.
        CreateCard(masterDeck, "Honey2", Card.Type.Honey).Unusable = true;

        // "press NewTurn" invokes this listener directly.
        Create("NewTurn", null, Vector3.zero).AddComponent<Button>().onClick.AddListener(system.NewTurn);
        Button cellTurn = Create("CellTurn", null, Vector3.zero).AddComponent<Button>();
        // cell_0_0 alone is handed the CellTurn button; no listener is added here. GameObject.Find
        // matches active objects by exact name, and everything just built is active.
        GameObject.Find("cell_0_0").GetComponent<Cell>().buttonNewTurn = cellTurn;
    }

    static GameObject Create(string name, GameObject parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // Assigning the parent first and the local position after makes the offset relative to
            // the parent, since the parent setter keeps the world position it had at the root.
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = localPosition;
        return go;
    }

    static void CreateCell(GameObject honeyCombs, int x, int y)
    {
        GameObject go = Create("cell_" + x + "_" + y, honeyCombs, new Vector3(x + 0.5f * (y % 2), -0.9f * y, 0));
        go.AddComponent<SpriteRenderer>();
        // The collider keeps its default 1 by 1 size; it is what the mouse finds over a cell.
        go.AddComponent<BoxCollider2D>();
        Cell cell = go.AddComponent<Cell>();
        cell.col = x;
        cell.row = y;

        GameObject hornets = Create("hornets", go, Vector3.zero);
        for (int i = 0; i < 6; i++)
        {
            GameObject hornet = Create("hornet" + i, hornets, HornetPlaces[i]);
            hornet.AddComponent<SpriteRenderer>().sprite = new Sprite("hornet");
            hornet.AddComponent<Hornet>().timeToArrive = 0.5f;
        }

        GameObject bees = Create("bees", go, Vector3.zero);
        foreach (string beeName in BeeNames)
        {
            GameObject bee = Create(beeName, bees, Vector3.zero);
            // Pictures sit 0.2 in front of their bee, at local z -0.2.
            Create("picture", bee, new Vector3(0, 0, -0.2f)).AddComponent<SpriteRenderer>().sprite = new Sprite("bee");
        }

        // The empty cell returns early, so it gets no defender, guardian, fixer or queen, and its
        // life starts OFF rather than HONEY1.
        if (x == 1 && y == 1)
        {
            cell.life = Cell.CellLife.OFF;
            CellBuilder builder = bees.transform.Find("BuilderBee").gameObject.AddComponent<CellBuilder>();
            builder.sprBuild1 = new Sprite("build1");
            builder.sprBuild2 = new Sprite("build2");
            builder.sprBuild3 = new Sprite("build3");
            builder.sprBuildCompleted = new Sprite("built");
            return;
        }

        cell.life = Cell.CellLife.HONEY1;
        bees.transform.Find("DefenderBee").gameObject.AddComponent<CellDefender>();
        CellGuardian guardian = bees.transform.Find("GuardianBee").gameObject.AddComponent<CellGuardian>();
        guardian.sprCheck = new Sprite("check");
        guardian.sprAlarm = new Sprite("alarm");
        CellFixer fixer = bees.transform.Find("FixerBee").gameObject.AddComponent<CellFixer>();
        fixer.sprHoney1 = new Sprite("honey1");
        fixer.sprHoney2 = new Sprite("honey2");
        fixer.sprHoney3 = new Sprite("honey3");
        fixer.sprHoneyDestroyed = new Sprite("destroyed");
        // Only cell_1_0's queen is scripted and starts ON; the other queens are bare objects.
        if (x == 1 && y == 0)
        {
            bees.transform.Find("QueenBee").gameObject.AddComponent<CellQueen>().qstatus = CellQueen.QueenStatus.ON;
        }
    }

    static Card CreateCard(GameObject masterDeck, string name, Card.Type type)
    {
        GameObject go = Create(name, masterDeck, Vector3.zero);
        // Cards start at scale 1.5, the size the hover test expects them to return to. Their 1 by
        // 1 collider scales with them to 1.5 by 1.5.
        go.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(type.ToString());
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<DragDrop>();
        Card card = go.AddComponent<Card>();
        card.CardType = type;
        return card;
    }
}
