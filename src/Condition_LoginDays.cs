using UnityEngine;

/// <summary>
/// Empty component: Start and Update do nothing, and it doesn't derive from ConditionBase.
/// </summary>
public class Condition_LoginDays : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
