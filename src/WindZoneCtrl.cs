using UnityEngine;

public class WindZoneCtrl : MonoBehaviour
{
    /// <summary>
    /// First change comes after 5 seconds, then every 3 to 6.
    /// </summary>
    private float randomTime = 5;
    private float timer = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= this.randomTime)
        {
            randomTime = UnityHelper.RandomRange(3, 6);
            // Wind turns to a random yaw between 0 and 180 degrees.
            transform.localEulerAngles = new Vector3(0, UnityHelper.RandomRange(0, 180));
            timer = 0;
        }
    }
}
