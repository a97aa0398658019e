using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Door trigger that shows a prompt and loads sceneName on F.
/// </summary>
public class EnterDoor : MonoBehaviour
{
    public string sceneName;

    public GameObject player;
    public Transform[] spawnPoint;
    /// <summary>
    /// Static, so the index survives the scene load and chooses the spawn in the next scene.
    /// </summary>
    public static int spawnPointIndex; //spawnpoint index

    public Text doorText;

    public GameObject emeny;

    /// <summary>
    /// Unity calls this after a scene load. spawnPoint needs an entry at the index, which is 0 to
    /// 2.
    /// </summary>
    public void OnLevelWasLoaded()
    {
       
        player.transform.position = spawnPoint[spawnPointIndex].position; //Get the newly positioned spawnpoint index
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        
        // This tests the door's own tag, so any collider entering sets the index.
        if (CompareTag("Church")) //is the church tag visible?
        {
            spawnPointIndex = 0; //spawn at church spawn point
            Debug.Log("The index is:" + spawnPointIndex);
        }
        else if (CompareTag("Blacksmith")) // is the blacksmith tag visible?
        {
            spawnPointIndex = 1; //spawn in blacksmith spawn point
            Debug.Log("The index is:" + spawnPointIndex);
        }
        else if (CompareTag("Arena")) //is the arena tag visible?
        {
            spawnPointIndex = 2; //spawn in arena spawnpoint
            Debug.Log("The index is:" + spawnPointIndex);
        }

        if (collider.CompareTag("Player")) //check if its a player
        {

            doorText.text = "Press [F] to Enter"; //change text above door

            // GetKeyDown is true only in the frame of the press. This covers a press in the entry
            // frame, and OnTriggerStay2D covers later frames.
            if (Input.GetKeyDown("f")) //if press F...
            {
                SceneManager.LoadScene(sceneName); //load the new scene
                
            }
        }
    }
    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            if (Input.GetKeyDown("f")) //if press F...
            {
                SceneManager.LoadScene(sceneName); //load the new scene
               
            }

        }
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Player")
            doorText.text = string.Empty; //remove text above door

    }
}
