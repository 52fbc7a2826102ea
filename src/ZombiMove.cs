/*
 * Moves a zombie along x toward the object named "Police_Simi_Man" and mirrors it to face that
 * object. It jumps when it is level with the player in x, or when a downward-offset leftward
 * raycast hits WallLayer. ZombiHed and ZombiBody subtract from the shared Helth. Once Helth is at
 * or below zero, the zombie stops steering, can rotate freely, hides its bar, disables its
 * collider and is destroyed after 5 seconds.
 */
using UnityEngine;

public class ZombiMove : MonoBehaviour
{

    public GameObject player;
    public GameObject Helth_Bar;
    public Rigidbody2D RD;
    public Collider2D ZombiCollider;

    public int flip180;

    public float RayCastDistanse;
    public float speed;
    public float RayCastdowner;
    public float JumpPower;
    public float Helth;
    public LayerMask WallLayer;



    // Start is called before the first frame update
    void Start()
    {
        RD = GetComponent<Rigidbody2D>();
        ZombiCollider=GetComponent<Collider2D>();
        player = GameObject.Find("Police_Simi_Man");
        Helth = 100; 
        


    }



    // Update is called once per frame
    void Update()
    {
        if (Helth > 0) { 
        if(transform.position.x>player.transform.position.x)
        { transform.localScale = new Vector3(1,1,1);
            // flip180 is read by ZombiHed to turn the head the same way as the body.
            flip180 = 180;
        }
        else
        {
                transform.localScale = new Vector3(-1, 1, 1);
                flip180 =0;
            }




        if (transform.position.x < player.transform.position.x)
        {
            RD.velocity = new Vector2(speed, RD.velocity.y);
        }
        else if (transform.position.x > player.transform.position.x)
        {
            RD.velocity = new Vector2(-speed, RD.velocity.y);
        }

        else
        {
            // This jump happens only when the x positions are exactly equal.
            Jump();
        }
        }

        if (Helth<=0)
        {
            RD.freezeRotation = false;
            Destroy(gameObject, 5);
            Helth_Bar.SetActive(false);
            ZombiCollider.isTrigger = false;
            ZombiCollider.enabled = false;
        }

        // The clamp runs after the death block, so a negative Helth still triggers death, and the
        // bar width computed elsewhere stays at 0 or above.
        if(Helth<0) { 
        Helth= 0;}

    }


    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // The lines show where the raycasts in FixedUpdate run: from a point RayCastdowner below
        // the center, RayCastDistanse to each side.
        Gizmos.DrawLine((Vector2)transform.position + Vector2.down * RayCastdowner, (Vector2)transform.position + Vector2.left * RayCastDistanse + Vector2.down * RayCastdowner);
        Gizmos.DrawLine((Vector2)transform.position + Vector2.down * RayCastdowner, (Vector2)transform.position + Vector2.right * RayCastDistanse + Vector2.down * RayCastdowner);
    }

    void FixedUpdate()
    {
        if (Helth > 0)
        {

            // Only leftHit, the left-side cast, triggers a jump and a push left.
            RaycastHit2D rightHit = Physics2D.Raycast((Vector2)transform.position + Vector2.down * RayCastdowner, Vector2.right, RayCastDistanse, WallLayer);
            RaycastHit2D leftHit = Physics2D.Raycast((Vector2)transform.position + Vector2.down * RayCastdowner, Vector2.left, RayCastDistanse, WallLayer);

            if (leftHit.collider != null)
            {
                Jump();
                // With the default force mode, this adds a small push on each physics step while
                // the wall is detected.
                RD.AddForce(Vector2.left * 5);
            }
        }
    }




    void Jump()
    {
        RD.AddForce(Vector2.up * JumpPower, ForceMode2D.Impulse);
    }


}
