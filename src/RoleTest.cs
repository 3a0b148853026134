using UnityEngine;

/// <summary>
/// Holds the Animator that the test skill UI triggers. It has no frame logic.
/// </summary>
public class RoleTest : MonoBehaviour
{
    public Animator RoleAnim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

     
    // Update is called once per frame
    void Update()
    {

    }

}
