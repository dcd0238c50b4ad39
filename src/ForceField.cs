/*
 * Reuses a single copy of fxPrefab as a hit effect. Start instantiates it and caches its particle
 * systems, and OnHit moves it and restarts them. Update hides it once destroyAfterSecs have passed
 * since the latest hit, so a new hit extends it. OnHit needs Start to have created fx.
 */
using UnityEngine;

public class ForceField : MonoBehaviour
{
    public GameObject fxPrefab;
    public float destroyAfterSecs = 3;
    public Vector3 normal;
    float accumTime;

    GameObject fx;
    ParticleSystem[] ps;
    bool isActive;

    void Start()
    {
        fx = Instantiate(fxPrefab);
        fx.name = fxPrefab.name;
        ps = fx.GetComponentsInChildren<ParticleSystem>();
        isActive = false;
    }

    private void Update()
    {
        if (isActive)
        {
            accumTime += Time.deltaTime;
            if (accumTime > destroyAfterSecs)
            {
                fx.SetActive(false);
                isActive = false;
            }
        }
    }

    public void OnHit(Vector3 hitPos, Vector3 hitNormal, float hitScale)
    {
        fx.transform.position = hitPos;
        // Orientation comes from this component's normal field.
        fx.transform.forward = normal;
        fx.SetActive(true);
        for (int i = 0; i < ps.Length; i++)
        {
            // Systems still playing are cleared so a repeat hit starts from empty.
            if(ps[i].IsAlive())
                ps[i].Clear();
            ps[i].Play();
        }
        
        accumTime = 0f;
        isActive = true;
        
    }
}
