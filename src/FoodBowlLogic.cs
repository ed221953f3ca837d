using UnityEngine;

/// <summary>
/// Holds only a food amount, starting at 100.
/// </summary>
public class FoodBowlLogic : MonoBehaviour
{

    public int foodAmount = 100;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
