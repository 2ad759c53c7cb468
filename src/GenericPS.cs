using UnityEngine;

public class GenericPS : MonoBehaviour
{
    ParticleSystem ps;
    float time;
    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        ps.Play();
        time = 0;
    }

    private void Update()
    {
        time += Time.deltaTime;
        // The object removes itself two seconds after spawning, whatever the particle duration is.
        if (time >= 2)
            Destroy(gameObject);
    }
}
