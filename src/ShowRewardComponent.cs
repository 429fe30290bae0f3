/*
 * Plays a coin-fly reward effect. Copies of mGoldImage appear scattered around a start point,
 * pause, then move in a straight line to an end point and are destroyed on arrival. The count-only
 * overload picks how many coins to show from the reward amount and aims them at
 * mGoldDefaultEndPosition. The two-argument overload starts from mGoldImage's position. Instance
 * is set in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShowRewardComponent : MonoBehaviour
{
    public static ShowRewardComponent Instance = null;
    public Image mGoldImage;

    public Text mGoldCount;

    public GameObject mGoldDefaultEndPosition;

    void Start()
    {
        Instance = this;
    }

    public void ShowGoldGet(Vector3 endPosition, int count, Vector3 startPosition)
    {
        for (int i = 0; i < count; i++)
        {
            // Each coin gets a random offset of up to 100 units in x and y. The z term adds
            // mGoldImage's z to the start point's z.
            Vector3 tempPosition = startPosition + new Vector3(UnityHelper.RandomRange(-100, 100), UnityHelper.RandomRange(-100, 100), mGoldImage.transform.position.z);
            // Each coin runs its own coroutine on this component. Coins stop where they are if
            // this GameObject is deactivated or the component is destroyed.
            StartCoroutine(CreateOneGold(i, tempPosition, endPosition));
        }
    }

    public void ShowGoldGet(Vector3 endPosition, int count)
    {
        var startPosition = mGoldImage.transform.position;
        ShowGoldGet(endPosition, count, startPosition);
    }

    public void ShowGoldGet(int count)
    {
        // Sorts the amount into bands: under 100 gives 4 coins, under 500 gives 7, under 2000
        // gives 10, and anything else 15. For example, 350 shows 7.
        var free = 0;
        if (count < 100)
        {
            free = 4;
        }
        else if (count < 500)
        {
            free = 7;
        }
        else if (count < 2000)
        {
            free = 10;
        }
        else
        {
            free = 15;
        }
        ShowGoldGet(mGoldDefaultEndPosition.transform.position, free);
        AudioManager.Instance.PlaySound("Sound/GetGold", true, 1f);
    }

    IEnumerator CreateOneGold(int index, Vector3 startPosition, Vector3 endPosition)
    {
        // Staggers spawns 0.03 s apart, so coin 10 appears 0.3 s after coin 0.
        yield return new WaitForSeconds(0.03f * index);
        var obj = Instantiate(mGoldImage.gameObject);
        obj.transform.SetParent(mGoldImage.transform.parent);
        obj.SetActive(true);
        obj.transform.position = startPosition;
        yield return new WaitForSeconds(0.5f);
        float moveSpeed = 2000f;
        while (true)
        {
            var sub = endPosition - obj.transform.position;
            // Distance ignores z. The final snap still sets the full end position, z included.
            sub.z = 0f;
            if (sub.magnitude == 0)
            {
                Destroy(obj);
                break;
            }
            // Moves 2000 units per second. When the remaining distance fits in one frame it snaps
            // to the end, so the next check sees zero and destroys the coin.
            if (sub.magnitude > moveSpeed * Time.deltaTime)
            {
                obj.transform.position = obj.transform.position + sub.normalized * moveSpeed * Time.deltaTime;
            }
            else
            {
                obj.transform.position = endPosition;
            }
            yield return new WaitForSeconds(0f);
        }

    }
}
