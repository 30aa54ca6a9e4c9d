using UnityEngine;

public class MasterDeck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public Card ChooseRandomCard()
    {
        Card[] cards = GetComponentsInChildren<Card>();
        int chosen = 0;
        // This retries until it picks a usable card, so at least one child card must be usable.
        do
        {
            chosen = Random.Range(0, cards.Length);
        }
        while(cards[chosen].Unusable);

        return cards[chosen];
    }
}
