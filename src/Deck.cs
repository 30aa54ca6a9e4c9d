/*
 * Hand of four card slots fed by the MasterDeck. setupDeck fills every empty slot at start.
 * getNewCard draws a random card into the first free slot and moves it under this deck to the
 * matching SlotN child. returnCardFromSlotToMasterDeck sends a card back and frees its slot.
 */
using UnityEngine;

public class Deck : MonoBehaviour
{
    const int NUM_OF_SLOTS = 4;
    public Card[] CardsSlot = new Card[NUM_OF_SLOTS];

    public GameObject MasterDeckGO;

    // Start is called before the first frame update
    void Start()
    {
        setupDeck();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The card is drawn before a free slot is looked for; when all four slots are full, it is not
    /// placed.
    /// </summary>
    public void getNewCard()
    {
        Card randomCard = MasterDeckGO.GetComponent<MasterDeck>().ChooseRandomCard();
        int freeSlotNo = findFreeSlot();
        if(freeSlotNo >= 0)
        {
            CardsSlot[freeSlotNo] = randomCard;

            string slotGOName = "Slot" + freeSlotNo;
            Transform slotGO = transform.Find(slotGOName);

            randomCard.transform.parent = transform;
            randomCard.transform.localPosition = slotGO.localPosition ;

            if(randomCard != null)
            {
                randomCard.slotId = freeSlotNo;
            }
        }
    }

    /// <summary>
    /// Returns the lowest empty index, or -1 when every slot is full.
    /// </summary>
    int findFreeSlot()
    {
        int freeSlotNo = -1;
        for(int i=0;i<NUM_OF_SLOTS;i++)
        {
            if(CardsSlot[i] == null)
            {
                freeSlotNo = i;
                break;
            }
        }

        return freeSlotNo;
    }

    public void setupDeck()
    {
        for(int i=0; i < NUM_OF_SLOTS; i++)
        {
            if(CardsSlot[i] == null)
            {
                getNewCard();
            }
        }
    }

    /// <summary>
    /// slotNo must hold a card; the card is moved under MasterDeckGO at its world position before
    /// the slot is cleared.
    /// </summary>
    public void returnCardFromSlotToMasterDeck(int slotNo)
    {
        Card card = CardsSlot[slotNo];
        card.transform.parent = MasterDeckGO.transform;
        card.transform.position = MasterDeckGO.transform.position;

        FreeSlot(slotNo);
    }

    void FreeSlot(int SlotNo)
    {
        CardsSlot[SlotNo] = null;        
    }


}
