namespace CarDerby2017
{
  using System.Collections;
  using UnityEngine;
  public class PoleToPoleShotsHandler : MonoBehaviour
  {
    public Transform[] poles;
    public GameObject[] shots;

    /// <summary> Makes a call to coroutine </summary>
    void Start()
    {
      StartCoroutine(SuddenRandomShots());
    }

    /// <summary> If scene gets changed, stop the coroutine so that it cannot cause any errors with null </summary>
    void OnDestroy()
    {
      StopAllCoroutines();
    }

    private IEnumerator SuddenRandomShots()
    {
      // The state is checked only between shots, so the loop ends once gameplay ends and it cannot
      // restart on its own.
      while (GameManager.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY)
      {
        CreateARandomShotAtPole(Random.Range(0, poles.Length));
        // The next shot comes 0 to 2 seconds later.
        yield return new WaitForSeconds(Random.Range(0.0f, 2.0f));
      }
      yield return null;
    }

    /// <summary> creates a poleObject/VFX at specified position from the pole position array, gets rotation from the pole 
    /// object. It creates this object randomly from the shotArray </summary>
    /// <param name="poleIndex"> Position from the array of poles where the the object/VFX is to be cretaed </param>
    public void CreateARandomShotAtPole(int poleIndex)
    {
      if (poleIndex < this.poles.Length)
      {
        GameObject newPoleShot = Instantiate<GameObject>(shots[Random.Range(0, shots.Length)]);
        newPoleShot.transform.position = this.poles[poleIndex].position;
        newPoleShot.transform.rotation = this.poles[poleIndex].rotation;

        // The target is one neighbouring pole, picked at random, wrapping at both ends: with 4
        // poles, pole 3 targets 0 or 2.
        if (CommonMethods.RandomBool(0.5f))
        {
          poleIndex++;
          if (poleIndex == poles.Length)
          {
            poleIndex = 0;
          }
        }
        else
        {
          poleIndex--;
          if (poleIndex < 0)
          {
            poleIndex = poles.Length - 1;
          }
        }

        newPoleShot.GetComponent<EffectSettings>().Target = this.poles[poleIndex].gameObject;
        // Each shot is destroyed after 5 seconds, however far its effect has travelled.
        Destroy(newPoleShot, 5);
      }
      else
      {
        DebugNew.LogError("Unexpected pole index");
      }
    }
  }
}
