/*
 * Static holder for the single big cloud, which registers itself from its own Start. SpawnCloud
 * and DespawnCloud reuse that object by placing it with a random yaw and toggling it active, so
 * both need SetCloud to have run first.
 */
using UnityEngine;

public class BigCloudFactory
{
    private static GameObject BigCloud;

    public static void SetCloud(GameObject cloud)
    {
        BigCloud = cloud;
    }

    public static void SpawnCloud(Vector3 position)
    {
        BigCloud.transform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
        BigCloud.transform.position = position;

        BigCloud.SetActiveRecursively(true);
    }

    public static void DespawnCloud()
    {
        BigCloud.SetActiveRecursively(false);
    }
}
