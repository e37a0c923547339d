/*
 * Resets the shared static score to zero on wake and writes it to the attached Text as "Score: N"
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static int score;        

    
    Text text;                      


    void Awake()
    {
       
        text = GetComponent<Text>();

      
        score = 0;
    }


    void Update()
    {
      
        text.text = "Score: " + score;
    }
}
