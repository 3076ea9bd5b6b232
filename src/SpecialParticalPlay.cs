using UnityEngine;

public class SpecialParticalPlay : MonoBehaviour
{

    public Transform partical;
    public float delayTime = 0.5f;
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows the particle and hides it again after delayTime seconds. Calling it again before then
    /// schedules another stop.
    /// </summary>
    public void Play()
    {
        partical.gameObject.SetActive(true);
        Invoke("stop", delayTime);
    }

    void stop()
    {
        partical.gameObject.SetActive(false);
    }
}
