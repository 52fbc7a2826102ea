using UnityEngine;

public class ZombiBody : MonoBehaviour
{

    public ZombiMove Zombi;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        

    }

    void OnTriggerEnter2D(Collider2D collision)

    {

        if (collision.CompareTag("Bulit"))
        {
            // A body hit costs 34, so three body hits take a zombie from 100 to below zero.
            Zombi.Helth = Zombi.Helth-34f;
            Zombi.Helth_Bar.transform.localScale = new Vector3(Zombi.Helth / 100, 0.3f, 1);
        }

    }

}
