/*
 * Aims a zombie's head at the player while its ZombiMove health is above zero. On a "Bulit" hit,
 * the head takes 67 from that health and resizes the bar. When health reaches zero, the head
 * detaches: it gets its own Rigidbody2D, shows the blood spray, is thrown upward and is destroyed
 * after 8 seconds.
 */
using UnityEngine;

public class ZombiHed : MonoBehaviour
{
    public Rigidbody2D RB;
    public ZombiMove Zombi;
    public GameObject player;
    public GameObject BloodSpray;
    public float HedThrowMaxForce;


    public float look;

    // Start is called before the first frame update
    void Start()
    {
        BloodSpray.SetActive(false);
        player = GameObject.Find("Police_Simi_Man");


    }


    void Update()
    {

        if(Zombi!=null&&Zombi.Helth>0) { 
        // The head aims at a point raised by look above the player.
        Vector3 difference = ((Vector2)player.transform.position + Vector2.up * look) - (Vector2)transform.position;
        difference.z = 0;
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        // Adding the body's flip180 keeps the head in line with the zombie's mirrored facing.
        transform.rotation = Quaternion.Euler(0, 0, rotationZ+Zombi.flip180);
        }

    }

    void OnTriggerEnter2D(Collider2D collision)

    {

        

        if ( collision.CompareTag("Bulit") &&Zombi!=null)
        {


            // For example, one head hit takes 100 to 33, and a body hit of 34 then takes it to -1.
            Zombi.Helth = Zombi.Helth-67;
            Zombi.Helth_Bar.transform.localScale = new Vector3(Zombi.Helth / 100, 0.3f, 1);
            // The RB null check lets the detachment happen once, since the Rigidbody2D is added
            // inside this block.
            if (RB == null & Zombi.Helth <= 0)
            {
                RB=gameObject.AddComponent<Rigidbody2D>();
                BloodSpray.SetActive(true);
                gameObject.transform.parent = null;
                Destroy(gameObject, 8);

                RB.AddForce(new Vector2(0, HedThrowMaxForce), ForceMode2D.Impulse);


            }
            }



    }
}
