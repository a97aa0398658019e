using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    /// <summary>
    /// Each entry of an Enemy-tagged trigger removes 1, so 100 hits reach zero.
    /// </summary>
    public float health = 100f; //play health

    EnterDoor spawn; //a copy of the EnterDoor class

    // Start is called before the first frame update
    void Start()
    {
        spawn = FindObjectOfType<EnterDoor>(); //the door of the current scene
    }

    // Update is called once per frame
    void Update()
    {
        // health is not restored here, so the call repeats every frame while health stays at or
        // below zero.
        if (health <= 0)
        {
           
           spawn.OnLevelWasLoaded(); //spawn the player to the beginning in the current scene
           
        }
    }

    
    private void OnTriggerEnter2D(Collider2D other) //when sword collides with something
    {
        if (other.gameObject.tag =="Enemy")
        {
            Debug.Log("hit");
            health--;
        }
    }
}
