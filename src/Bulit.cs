using UnityEngine;

public class Bulit : MonoBehaviour
{
    public Vector3 Dir;
    public float Speed;
    public Vector2 dirction;
    int lifeTime=2;

    // Start is called before the first frame update
    void Start()
    {
            // The bullet removes itself after lifeTime seconds, so a shot that never touches a
            // trigger is still cleaned up.
            Destroy(gameObject, lifeTime);
            GetComponent<Rigidbody2D>().velocity = Dir.normalized * Speed;
            transform.rotation=Quaternion.Euler(0, 0, Mathf.Atan2(Dir.y, Dir.x) * Mathf.Rad2Deg);
            // Unparenting keeps the bullet from following the player once fired.
            gameObject.transform.SetParent(null);

    }

    // Update is called once per frame
    void Update()
    {
        

    }


    void OnTriggerEnter2D(Collider2D collision)
    {
        Destroy(gameObject);
    }
}
