using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    /// <summary>
    /// Each trigger entry by a Player-tagged collider removes 1, so 30 entries destroy it whatever
    /// the weapon.
    /// </summary>
    public float health = 30f;

    // Update is called once per frame
    void Update()
    {
        if (health <= 0) // 0 hitpoints? destroy game object 
        {
          Destroy(gameObject); //Destoyr the gameObection
        }
    }

    
    private void OnTriggerEnter2D(Collider2D other) //when sword collides with something
    {
        if (other.gameObject.tag =="Player") //is it player? take off a hitpoint
        {
            Debug.Log("hit");
            health--;
        }
    }
}
