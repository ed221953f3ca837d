/*
 * Keeps a pool of ten particle counters and refills them one at a time on a timer until maxActive
 * are shown. A counter counts as active while it is a child of the active transform; inactive ones
 * wait under storage. After a one-second delay, DoTimer loops by restarting itself, playing the
 * timer effect for cooldown seconds before each AddCounter. RemoveCounter hands the most recent
 * counter back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountModule : MonoBehaviour
{
   
    public Transform storage;
    public Transform active;
    public ParticleSystem timer, prefab;
    public float cooldown = 1;
    public int maxActive = 5;
    private List<ParticleSystem> counters = new List<ParticleSystem>();
    public bool test;

    /// <summary>
    /// Counts children of active, so any other object parented there also counts toward maxActive.
    /// </summary>
    public int currentActive
    {
        get
        {
            return active.childCount;
        }
    }

    void Start()
    {
        for (int i = 0; i < 10; i++)
        {
            ParticleSystem instance = Instantiate(prefab, storage);
            instance.transform.localPosition = Vector3.zero;
            counters.Add(instance);
        }
        StartCoroutine(KickOffTimer());
    }

    void Update()
    {
        // Inspector toggle: ticking it removes one counter and resets itself.
        if (test)
        {
            test = false;
            RemoveCounter();
        }
    }

    IEnumerator KickOffTimer()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(DoTimer());
    }

    IEnumerator DoTimer()
    {
        yield return new WaitForSeconds(0.01f);
        // At the limit it only waits 0.01 s and checks again.
        if (currentActive != maxActive)
        {
            var shapeModule = timer.shape;
            // Scales the arc sweep to the cooldown; for example, cooldown 0.5 gives a multiplier
            // of 2.
            shapeModule.arcSpeedMultiplier = 1 / cooldown;
            timer.Play();
            yield return new WaitForSeconds(cooldown);
            timer.Stop();

            // Checked again because counters may have been removed or added during the wait.
            if (currentActive < maxActive)
            {
                AddCounter();
            }
        }
        StartCoroutine(DoTimer());
    }

    public void AddCounter()
    {
        // Takes the first inactive pooled counter; if all ten are active, nothing happens.
        for (int i = 0; i < counters.Count; i++)
        {
            if (!counters[i].gameObject.activeInHierarchy)
            {
                counters[i].transform.SetParent(active);
                counters[i].gameObject.SetActive(true);
                counters[i].Play();
                break;
            }
        }
    }

    public void RemoveCounter()
    {
        if (currentActive > 0)
        {
            // Removes the last child, so counters come off in reverse order of addition.
            Transform counterTransform = active.GetChild(active.childCount - 1);
            counterTransform.gameObject.SetActive(false);
            counterTransform.SetParent(storage);
            counterTransform.localPosition = Vector3.zero;
        }
    }

    public void ConnectModule(Transform target)
    {
        transform.SetParent(target);
        transform.localPosition = Vector3.zero;
    }

    public void DisconnectModule()
    {
        transform.SetParent(GameManager._Instance.garbageCan);
    }

}
