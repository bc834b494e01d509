/*
 * Runs a prize wheel as a coroutine. SpinRoulette picks a stop angle, ramps up the z rotation,
 * spins a set distance and eases in a final turn. It then looks up the resulting angle in prizes
 * and pays out through the GameManager found in Start. Callers run it with StartCoroutine, and
 * while spinning is true, further calls do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class RoulettePrize
{
    public Vector2 angles;
    public RewardCategory category;
    public int value;
}

[System.Serializable]
public class Roulette : MonoBehaviour {
    public Transform roulette;
    public List<RoulettePrize> prizes;
    public float speed = 300f;
    public AudioClip spinSFX;

    [HideInInspector]
    public bool spinning = false;
    [HideInInspector]
    public GameManager gameManager;

    void Start()
    {
        gameManager = (GameManager)GameObject.Find("_GameManager").GetComponent<GameManager>();
    }

    public IEnumerator SpinRoulette()
    {
        if (!spinning)
        {
            if(spinSFX && PlayerPrefsX.GetBool("Sound"))
                AudioSource.PlayClipAtPoint(spinSFX, Camera.main.transform.position);

            spinning = true;
            // Ten candidates: 0, 36, ... 324. Integer Random.Range excludes its upper bound, so
            // the index is 0 to 9.
            List<float> possibleAngles = new List<float>();
            for (int i = 0; i < 10; i++)
            {
                float newAngle = 36 * i;
                possibleAngles.Add(newAngle);
            }
            int angleIndex = Random.Range(0, possibleAngles.Count);
            float rand = possibleAngles[angleIndex];
            Debug.Log(rand);	
		
		    // Adds three full turns, so rand 72 gives a 1152-degree constant-speed run.
		    float targetAngle = rand + (360 * 3);
            float distance = 0;
		
		    float curSpeed = 0;
		
		    // Speed rises by speed/100 per frame, about 100 frames at +3 each for speed 300. This
		    // rotation is not counted in distance.
		    while (curSpeed < speed)
            {
			    roulette.localEulerAngles = new Vector3(roulette.localEulerAngles.x, roulette.localEulerAngles.y, roulette.localEulerAngles.z + curSpeed * Time.deltaTime);
			    curSpeed += speed / 100f;
			    yield return null;
		    }
		
		    curSpeed = speed;
		
		    // Stops after the frame that reaches targetAngle, so it can overshoot by one frame's
		    // step.
		    while (distance < targetAngle)
            {
			    roulette.localEulerAngles = new Vector3(roulette.localEulerAngles.x, roulette.localEulerAngles.y, roulette.localEulerAngles.z + speed * Time.deltaTime);
			    distance += speed * Time.deltaTime;
			    yield return null;
		    }

            Debug.Log(roulette.localEulerAngles.z + " adicionando " + (int)Mathf.Round(360*0.55f));
            // Adds Mathf.Round(198) = 198 degrees with ease-out. The angle is read after a
            // one-second wait.
            iTween.RotateAdd(roulette.gameObject, iTween.Hash("amount", new Vector3(0, 0, (int)Mathf.Round(360 * 0.55f)), "easeType", "easeOutQuad"));
            yield return new WaitForSeconds(1);

            float finalAngle = roulette.localEulerAngles.z;
            RoulettePrize finalPrize = null;
            Debug.Log(finalAngle);			
		    // The first prize whose range holds the angle wins, with x inclusive and y exclusive.
		    // localEulerAngles.z comes back in Unity's 0 to 360 form.
		    foreach (RoulettePrize prize  in prizes)
            {			
			    if(finalAngle >= prize.angles.x && finalAngle < prize.angles.y){
				    Debug.Log(prize.value + " " + prize.category);
				    finalPrize = prize;	
				    break;
			    }
		    }
            yield return new WaitForSeconds(2.5f);

            // Before payout, the background moves to layer 8 and the black screen to layer 9, both
            // at z 10.
            gameManager.GetComponent<GameGUI>().background.gameObject.layer = 8;
            Vector3 bgTempPosition = gameManager.GetComponent<GameGUI>().background.transform.position;
            bgTempPosition.z = 10;
            gameManager.GetComponent<GameGUI>().background.transform.position = bgTempPosition;

            gameManager.GetComponent<GeneralGUI>().blackScreen.gameObject.layer = 9;
            Vector3 bsTempPosition = gameManager.GetComponent<GeneralGUI>().blackScreen.position;
            bsTempPosition.z = 10;
            gameManager.GetComponent<GeneralGUI>().blackScreen.position = bsTempPosition;

            // Only Gems and Multiplier pay out and start MinigameEnded.
            if (finalPrize.category == RewardCategory.Gems)
            {
                gameManager.AdjustGems(finalPrize.value);
                StartCoroutine(gameManager.MinigameEnded(transform, "CONGRATULATIONS!", "You've earned " + finalPrize.value + " gems!"));
            }
            else if (finalPrize.category == RewardCategory.Multiplier)
            {
                // Pays value times currentBet in gold; value 5 at bet 20 gives 100 coins.
                gameManager.AdjustGold(finalPrize.value * gameManager.currentBet);
                StartCoroutine(gameManager.MinigameEnded(transform, "CONGRATULATIONS!", "You've earned " + (gameManager.currentBet * finalPrize.value) + " coins!"));
            }
     }
   }
}
