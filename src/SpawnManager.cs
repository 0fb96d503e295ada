using UnityEngine;

/// <summary> places the pooled track segments one after another. </summary>
public class SpawnManager : MonoBehaviour
{
    // the pool of track segments
    public Env[] envs;
    // one background a biome, at most 7 (CameraController.yTrans)
    public Sprite[] envSprites;
    // biome of the newest segment
    internal int EnvIndex;
    // the newest segment in envs
    int newest;

    static SpawnManager _instance;

    public static SpawnManager Instance
    {
        get
        {
            // FindObjectOfType runs only until an instance is found, then the result is cached.
            if (_instance == null)
            {
                _instance = FindObjectOfType<SpawnManager>();
            }
            return _instance;
        }
    }

    public void ResetTerrains()
    {
        foreach (var e in envs)
        {
            e.Despawn();
        }
        newest = EnvIndex = 0;
        envs[newest].SetData(envSprites[EnvIndex], Vector2.zero);
    }

    public void SpawnNext()
    {
        // the next pooled segment starts where the newest ends, with the next biome
        Vector2 pos = envs[newest].nextSpawnPos.position;
        newest = (newest + 1) % envs.Length;
        EnvIndex = (EnvIndex + 1) % envSprites.Length;
        envs[newest].SetData(envSprites[EnvIndex], pos);
    }

    public void DeSpawnPrev()
    {
        envs[(newest + envs.Length - 1) % envs.Length].Despawn();
    }
}
