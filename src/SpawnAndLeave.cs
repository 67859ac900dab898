using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Removes its object 1.5 seconds after it starts.
/// </summary>
public class SpawnAndLeave : MonoBehaviour
{
    float timeAlive = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SelfDestruct());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator SelfDestruct()
    {
        yield return new WaitForSeconds(timeAlive);

        Destroy(gameObject);
    }
}
