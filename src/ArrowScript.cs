using UnityEngine;

public class ArrowScript : MonoBehaviour, IBulletBase
{
    public Vector3 direction;
    public float speed;

    public void BulletHit()
    {
        Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The arrow sprite faces +Y, so it turns +Y toward its direction of travel.
        transform.rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), direction);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += direction * speed * Time.deltaTime;
    }
}
