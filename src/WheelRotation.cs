using UnityEngine;

public class WheelRotation : MonoBehaviour
{
    public AICar myCar;
    int angle;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(myCar.currentSpeed>0)
        {
            // The angle grows by the truncated speed plus one each frame; for example, speed 3.7
            // adds 4 degrees.
            angle = angle + (int)myCar.currentSpeed;
            angle++;
            transform.eulerAngles = new Vector3(angle, 180, 0);
        }
    }
}
