using UnityEngine;

public class KloboukScript : MonoBehaviour, IBulletBase
{
    private Vector3 backPosition;
    public Vector3 desPosition;

    public float timeToFly;
    public GnomeScript gnomeScript;

    private bool fliesBack = false;

    /// <summary>
    /// Elapsed time in the current leg of the flight, reset when the hat turns back.
    /// </summary>
    private float t = 0f;
    // Start is called before the first frame update
    void Start()
    {
        backPosition = transform.position;
        // Blocks the gnome from throwing again until this hat is back.
        gnomeScript.canShoot = false;

        t = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;

        if (fliesBack)
        {
            // The return leg starts from where the hat turned, either its target or the point
            // where it hit.
            transform.position = MyMath.LerpVWithoutZ(desPosition, backPosition, t / timeToFly);
            if (t >= timeToFly)
            {
                t = 0f;
                gnomeScript.canShoot = true;
                Destroy(gameObject);
            }
        }
        else
        {
            transform.position = MyMath.LerpVWithoutZ(backPosition, desPosition, t / timeToFly);
            if (t >= timeToFly)
            {
                t = 0f;
                fliesBack = true;
            }
        }
    }

    /// <summary>
    /// A hit turns the hat back from where it is, and the return leg starts from there.
    /// </summary>
    public void BulletHit()
    {
        fliesBack = true;
        desPosition = transform.position;
        t = 0f;
    }
}
