using UnityEngine;

public class Card : MonoBehaviour
{
    public enum Type { Honey, Repair, Defend, Alarm, Build };
    public Type CardType;
    public bool Unusable = false;
    public int HoneyCost = 1;
    public int slotId = -1;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
