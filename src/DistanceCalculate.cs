using UnityEngine;
using UnityEngine.UI;

public class DistanceCalculate : MonoBehaviour
{
    private Transform player;
    public Transform kid;
    public Image Bar_Fill;
    private float initialDistance;
    public Slider distanceSlider;
    // Start is called before the first frame update
    void Start()
    {
        player = GameManager.GM.player.transform;
        initialDistance = Vector3.Distance (player.position, kid.position);
    }

    // Update is called once per frame
    void Update()
    {
        float currentDistance = Vector3.Distance (player.position, kid.position);
        float distanceRatio = currentDistance / initialDistance;
        // Half the ratio is shown, so the bar starts at 0.5 and reads 1 at twice the starting
        // distance.
        Bar_Fill.fillAmount = distanceRatio / 2;
        distanceSlider.value = distanceRatio / 2;
    }
}
