using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class nextlevelnew : MonoBehaviour

{
    // Start is called before the first frame update
    void Start()
    {
        // Loads the SelectMode scene six seconds after start.
        Invoke("onnextlevel", 6f);
    }

    public void onnextlevel()
    {
        Application.LoadLevel("SelectMode");

    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
