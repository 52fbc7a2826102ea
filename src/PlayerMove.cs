/*
 * Drives the player each frame: horizontal input sets the velocity, Space adds a jump impulse, the
 * camera follows a point between the player and the mouse, a left click fires a bullet, and the
 * gun and sprite turn toward the mouse. Player_Helth is shared by two coroutines. HelthUp adds
 * health back while it is below 100, and Delay takes 10 away while a "zombi"-tagged collider stays
 * in contact. Both update the health bar's width.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMove : MonoBehaviour
{

    public Rigidbody2D Rigidbody;
    public float Speed;
    public int Jump;
    public int FOV;
    public ZombiMove Zombi;
    public int Flip180;
    public float DISX;
    public float DISY;
    public Vector3 CameraPos;
    public Transform Cameraa;



    public GameObject bulit;
    public GameObject gunROT;
    public GameObject pointer;
    public GameObject fbs;
    public GameObject Player_HelthBar;
    /// <summary>
    /// The health bar's full width, read once in Start, so the bar can later be drawn as a fraction
    /// of it.
    /// </summary>
    float BarLength;

    public int Player_Helth;
    bool CanHeal;
    bool CanBeHurt;

    public Transform bulitSpawn;
    // Start is called before the first frame update
    void Start()
    {
        Input.GetAxis("Horizontal");
        Rigidbody.GetComponent<Rigidbody2D>();
        Player_Helth = 100;
        CanBeHurt = true;
        CanHeal = true;
        BarLength=Player_HelthBar.transform.localScale.x;


    }

    // Update is called once per frame
    void Update()
    {
        Rigidbody.velocity = new Vector2(Input.GetAxis("Horizontal") * Speed, Rigidbody.velocity.y);

        if (Input.GetKeyDown(KeyCode.Space))
        {

            Rigidbody.AddForce(new Vector2(0, Jump), ForceMode2D.Impulse);
        }

        // The camera moves to the position worked out on the previous frame, because CameraPos is
        // only updated below this line.
        Cameraa.position=CameraPos;

        // The camera sits on the point between the player and the cursor, divided by DISX. For
        // example, player x 2, cursor x 6 and DISX 2 give a camera x of 4, the midpoint.
        CameraPos.x=(transform.position.x+Camera.main.ScreenToWorldPoint(Input.mousePosition).x)/DISX;
        CameraPos.y = (transform.position.y+Camera.main.ScreenToWorldPoint(Input.mousePosition).y)/DISY+1;

        CameraPos.z = -10;



        if (Input.GetMouseButtonDown(0))
        {
            GameObject newBulit = Instantiate(bulit, bulitSpawn.transform.position, gunROT.transform.rotation);
            newBulit.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Only the direction of this vector matters, because Bulit normalizes it and
            // multiplies it by its own Speed.
            newBulit.GetComponent<Bulit>().Dir= fbs.transform.position-bulitSpawn.transform.position;

        }
        

        Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - gunROT.transform.position;
        difference.z = 0;
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        // Flip180 is set below, so the angle uses the facing from the previous frame. A cursor up
        // and to the right at (1,1) gives 45 degrees, plus 0.
        gunROT.transform.rotation = Quaternion.Euler(0, 0, rotationZ + Flip180);

        if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x > transform.position.x)
        {
            // A negative x scale mirrors the sprite so it faces right, toward the cursor.
            transform.localScale=new Vector3(-0.4f,0.4f,1);
            Flip180 = 0;

        }
        else
        {
            transform.localScale = new Vector3(0.4f, 0.4f, 1);
            Flip180 = 180;

        }
        pointer.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
        // CanHeal lets only one regen coroutine run at a time, giving one health point every
        // 0.5 seconds.
        if(Player_Helth<100&&CanHeal)
        StartCoroutine(HelthUp());

        // The width grows with health, so BarLength 2 and health 50 give a width of 1.
        Player_HelthBar.transform.localScale=new Vector3(BarLength*Player_Helth/100, 0.75f, 1);


    }


    void OnTriggerStay2D(Collider2D collision)
            {
            
            // CanBeHurt limits contact damage to one hit of 10 per 0.01 seconds while touching a
            // zombie.
            if(collision.CompareTag("zombi")&&CanBeHurt)
            StartCoroutine(Delay());

        }
    IEnumerator Delay()
    { 
        Player_Helth = Player_Helth - 10;
        // The clamp keeps health, and so the bar width, from going below zero.
        if (Player_Helth < 0) Player_Helth = 0;
        Player_HelthBar.transform.localScale = new Vector3(BarLength * Player_Helth / 100, 0.75f, 1);
        CanBeHurt = false;
        yield return new WaitForSeconds(0.01f);
        CanBeHurt =true;
    }
    IEnumerator HelthUp()
    {
        CanHeal = false;
        yield return new WaitForSeconds(0.5f);
        // Regen only starts below 100 and only one runs at a time, so this step cannot push health
        // above 100.
        Player_Helth++;
        CanHeal = true;
    }
}
