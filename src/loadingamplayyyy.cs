/*
 * Hides loadinggameplaygo two seconds after Start through a by-name Invoke of onloadingoff.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingamplayyyy : MonoBehaviour
{
    
    public GameObject loadinggameplaygo;

    void Start()
    {
        Invoke("onloadingoff", 2f);

    }
    public void onloadingoff()
    {
        loadinggameplaygo.SetActive(false);


    }

    void Update()
    {

    }
}
