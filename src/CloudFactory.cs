/*
 * Creates three Cloud clones at Start and parents them to this object. The first sits level with
 * the main camera, and each later one is CloudHeight lower.
 */
using UnityEngine;

public class CloudFactory : MonoBehaviour
{
    private const int numberOfCloudCopies = 3;
    GameObject[] cloudCopies;

    public GameObject Cloud;
    public float CloudHeight;

    void Start()
    {
        cloudCopies = new GameObject[numberOfCloudCopies];

        Vector3 screenCenter = Camera.main.transform.position;
        for (int i = 0; i < numberOfCloudCopies; ++i)
        {
            GameObject copy = (GameObject)Object.Instantiate(Cloud);
            // Clone i goes to x 0, z 0, y = camera y - i * CloudHeight. With CloudHeight 10 and
            // the camera at y 0, the clones sit at 0, -10 and -20.
            Vector3 position = new Vector3(0, screenCenter.y - i * CloudHeight, 0);
            copy.name = "Cloud " + i;
            copy.transform.parent = transform;
            copy.transform.position = position;
            cloudCopies[i] = copy;
        }
    }

    void Update()
    {

    }
}
