/*
 * Runs a pick-two memory minigame. Start shuffles the configured cards, spawns one prefab per
 * entry in rows under deckParent, and routes each card's click to PickCard. PickCard flips an
 * unpicked card and, if an earlier pick shows the same sprite, starts PairCards. PairCards sets
 * pairFound so further picks are ignored, hides every other card, shows the pair enlarged, then
 * grants the reward by category and hands off to the game manager's end-of-minigame coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MatchTwo : MonoBehaviour
{
    public List<MatchTwoCardS> cardsToSpawn;

    public Transform deckParent;
    public List<MatchTwoCard> deck;

    public List<MatchTwoCard> cardsPicked;

    public GameObject matchTwoCardPrefab;

    public bool pairFound;

    // SFX
    public AudioClip flipCardSFX;
    public AudioClip matchAPairSFX;

    //--------------references--------------
    [HideInInspector]
    public GameManager gameManager;

    public void Start ()
    {
        gameManager = (GameManager)GameObject.Find("_GameManager").GetComponent(typeof(GameManager));

        // randomize cards
        for(var i = 0; i < cardsToSpawn.Count; i++)
        {
            var temp = cardsToSpawn[i];
            // Fisher–Yates shuffle: slot i swaps with a random index from i to Count-1, since the
            // integer Random.Range excludes its max. Every order is equally likely; with 6 cards,
            // i=0 draws from 0..5.
            var randomCard = Random.Range(i, cardsToSpawn.Count);
            cardsToSpawn[i] = cardsToSpawn[randomCard];
            cardsToSpawn[randomCard] = temp;
        }

        // spawn cards
        var spawns = 0; // this keeps track of spawned cards in a row, on x axis
        for(var i = 0; i < cardsToSpawn.Count; i++)
        {
            Transform instance = ((GameObject)Instantiate(matchTwoCardPrefab, Vector3.zero, Quaternion.identity)).transform;
            MatchTwoCard matchTwoCard = (MatchTwoCard)instance.GetComponent(typeof(MatchTwoCard));
            matchTwoCard.sprite = cardsToSpawn[i].sprite;
            matchTwoCard.value = cardsToSpawn[i].value;
            matchTwoCard.category = cardsToSpawn[i].category;
            matchTwoCard.instance = instance;
            deck.Add(matchTwoCard);

            //position
            instance.parent = deckParent;
            // Cards sit 270 units apart on x. Once five are placed, card i drops 400 lower and
            // restarts x at (i-5)*270, so cards 5..9 form a second row at x 0..1080. A further
            // card stays on that row, e.g. card 10 lands at x 1350.
            instance.localPosition = new Vector3(i * 270, -120, -0.1f);
            if(spawns >= 5)
            {
                instance.localPosition = new Vector3((i - 5) * 270, instance.localPosition.y - 400, instance.localPosition.z);
            }
            spawns ++;

            // subscribe to callback messages
            ((tk2dUIItem)instance.GetComponent(typeof(tk2dUIItem))).sendMessageTarget = gameObject;
            ((tk2dUIItem)instance.GetComponent(typeof(tk2dUIItem))).SendMessageOnClickMethodName = "PickCard";
        }
    }

    public IEnumerator PickCard(tk2dUIItem uiitem)
    {
        MatchTwoCard matchTwoCard = (MatchTwoCard)uiitem.GetComponent(typeof(MatchTwoCard));
        // picked stops the same card being flipped twice. pairFound blocks every click once a pair
        // is being resolved.
        if(matchTwoCard.picked == false && pairFound == false)
        {
            // Runs before the new card is added to cardsPicked, so a card never matches itself.
            // PairCards starts at once, alongside this flip animation.
            for(var i = 0; i < cardsPicked.Count; i++)
            {
                if(matchTwoCard.sprite == cardsPicked[i].sprite)
                {
                    StartCoroutine(PairCards(uiitem.transform, cardsPicked[i].instance, matchTwoCard));
                }
            }

            cardsPicked.Add(matchTwoCard);
            if(flipCardSFX && PlayerPrefsX.GetBool("Sound"))
            {
                AudioSource.PlayClipAtPoint(flipCardSFX, Camera.main.transform.position);
            }

            matchTwoCard.picked = true;

            // Flip: squash to zero width while nudging +20,+20 over 0.3s, swap the sprite, then
            // restore scale and move -20,-20 so the card ends where it started.
            iTween.ScaleTo(uiitem.gameObject, new Hashtable{
                {"scale", new Vector3(0, 1, 1)},
                {"time", 0.3f},
                {"easetype", "linear"}
            });

            iTween.MoveBy(uiitem.gameObject, new Hashtable{
                {"amount", new Vector3(20, 20, 0)},
                {"time", 0.3f},
                {"easetype", "linear"}
            });

            yield return new WaitForSeconds(0.3f);

            // The enum name is used as the sprite name, so each MatchTwoSprite value needs a
            // same-named sprite in the card's tk2d collection.
            var spriteString = matchTwoCard.sprite.ToString();
            ((tk2dSprite)uiitem.GetComponent(typeof(tk2dSprite))).SetSprite(spriteString);
            
            
            iTween.ScaleTo(uiitem.gameObject, new Hashtable{
                {"scale", new Vector3(1, 1, 1)},
                {"time", 0.3f},
                {"easetype", "linear"}
            });
            
            iTween.MoveBy(uiitem.gameObject, new Hashtable{
                {"amount", new Vector3(-20, -20, 0)},
                {"time", 0.3f},
                {"easetype", "linear"}
            });

            yield return new WaitForSeconds(0.3f);
        }
    }

    public IEnumerator PairCards(Transform first, Transform second, MatchTwoCard refCard)
    {
        pairFound = true;

        if(matchAPairSFX && PlayerPrefsX.GetBool("Sound"))
        {
            AudioSource.PlayClipAtPoint(matchAPairSFX, Camera.main.transform.position);
        }

        // Waiting here lets the 0.6s flip of the second card finish before the other cards close.
        yield return new WaitForSeconds(0.8f);

        // Every card with a different sprite is squashed shut, including cards never picked, so
        // only the matching ones stay visible.
        foreach(MatchTwoCard card in deck)
        {
            if(card.sprite != refCard.sprite)
            {
                card.CloseCard();
            }
        }

        yield return new WaitForSeconds(0.5f);

        Transform leftCard = null;
        Transform rightCard = null;
        // Ordering by x sends whichever card lies further left to x -190 and the other to 190.
        if(first.localPosition.x > second.localPosition.x)
        {
            leftCard = second;
            rightCard = first;
        }
        else
        
        {
            leftCard = first;
            rightCard = second;
        }

        iTween.MoveTo(leftCard.gameObject, new Hashtable{
            {"position", new Vector3(-190, -175, -17)}
        });

        iTween.MoveTo(rightCard.gameObject, new Hashtable{
            {"position", new Vector3(190, -175, -17)}
        });

        iTween.ScaleTo(leftCard.gameObject, new Hashtable{
            {"scale", new Vector3(1.4f, 1.4f, -17)}
        });

        iTween.ScaleTo(rightCard.gameObject, new Hashtable{
            {"scale", new Vector3(1.4f, 1.4f, -17)}
        });

        yield return new WaitForSeconds(1);

        yield return new WaitForSeconds(1);

        gameManager.GetComponent<GameGUI>().background.gameObject.layer = 8;
        var depth = 10;
        Vector3 backgroundPosition = gameManager.GetComponent<GameGUI>().background.transform.position;
        backgroundPosition.z = depth;
        gameManager.GetComponent<GameGUI>().background.transform.position = backgroundPosition;

        // Gems adds value directly. Multiplier pays value × currentBet in gold, e.g. value 3 with
        // bet 50 gives 150 coins. Any other category grants nothing and never calls MinigameEnded.
        if(refCard.category == RewardCategory.Gems)
        {
            gameManager.AdjustGems(refCard.value);
            StartCoroutine(gameManager.MinigameEnded(transform, "CONGRATULATIONS!", "You've earned " + refCard.value + " gems!"));
        }
        else if(refCard.category == RewardCategory.Multiplier)
        {
            gameManager.AdjustGold(refCard.value * gameManager.currentBet);
            StartCoroutine(gameManager.MinigameEnded(transform, "CONGRATULATIONS!", "You've earned " + (gameManager.currentBet * refCard.value) + " coins!"));
        }
    }
}
