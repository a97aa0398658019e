using UnityEngine;

public class ShopMenu : MonoBehaviour
{
    public string sceneName;

    // Update is called once per frame
    void Update()
    {
        // Any F press in any frame loads sceneName while this object is active.
        if (Input.GetKeyDown("f"))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        }
    }
}
