using UnityEngine;

public class SpotScript : MonoBehaviour
{
    /// <summary>
    /// Counts towers overlapping the spot; only the first gets the snap position.
    /// </summary>
    int towerCount = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Only the tower's drag polygon on layer 10 counts, not its range collider.
        if (collider.GetType() == typeof(PolygonCollider2D) && collider.gameObject.layer == 10)
        {
            if (towerCount == 0)
            {
                collider.GetComponent<TowerBase>().OnDropSnap = transform.position;
            }
            towerCount++;
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.GetType() == typeof(PolygonCollider2D) && collider.gameObject.layer == 10)
        {
            towerCount--;
            // Leaving clears the snap only when it is this spot's; a snap another spot set stays.
            TowerBase tower = collider.GetComponent<TowerBase>();
            if (tower.OnDropSnap.Equals(transform.position))
            {
                tower.OnDropSnap = null;
            }
        }
    }
}
