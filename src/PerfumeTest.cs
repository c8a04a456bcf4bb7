using UnityEngine;

public class PerfumeTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Calls Play on every frame the button is held. Play has no effect while the system is
            // already playing.
            GetComponent<ParticleSystem>().Play();
        }
    }
}
