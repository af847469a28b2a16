using UnityEngine;

/// <summary>
/// Moves a cloud back to the right at a random height once it has scrolled past the left edge.
/// </summary>
public class RepeatingBackground : MonoBehaviour
{
    // bounds of the play area
    public static float ScreenWidth = 22;
    public static float ScreenHeight = 12;

    float CloudHorizontalLength;

    void Start()
    {
        CloudHorizontalLength = 10;
    }

    // Update is called once per frame
    void Update()
    {
        // Cloud is off screen only once past -(22 + 10) = -32.
        if (transform.position.x < -(ScreenWidth + CloudHorizontalLength))
        {
            RepositionCloud();
        }
    }

    // one generator for all clouds, so clouds wrapping in the same frame get different heights
    static System.Random magnitude = new System.Random();

    float GetCloudHeight() {

        // Height falls in [-12, 12).
        return (float)magnitude.NextDouble() * (2.0f * ScreenHeight) - ScreenHeight;
    }

    void RepositionCloud() {

        Vector3 groundOffSet = new Vector3(ScreenWidth + CloudHorizontalLength, GetCloudHeight(), 
            transform.position.z);
        transform.position =  groundOffSet;
    }


}
