/*
 * Plays a hand-gesture hint for left, right and up in turn. Each image slides until it reaches 200
 * units from the origin, then hides, with pauses between the hints. Afterwards the object destroys
 * itself. Iniciar is a coroutine and must be started from outside.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Tutorial : MonoBehaviour
{
    public Image esquerda;
    public Image direita;
    public Image cima;
    /// <summary>
    /// Each frame moves 200 × deltaTime × this value. With 5 that is 1000 units per second, so a
    /// move from 0 to 200 takes about 0.2 seconds.
    /// </summary>
    public float velocidadeAnim = 5f;
    
    public virtual void Start()
    {
        // Only the left hint is hidden here; the other two are expected to start hidden.
        esquerda.gameObject.SetActive(false);
    }
    
    public virtual IEnumerator Iniciar()
    {
        yield return new WaitForSeconds(2);
        esquerda.gameObject.SetActive(true);
        while(esquerda.rectTransform.anchoredPosition.x > -200.0f)
        {
            Vector2 posicao = esquerda.rectTransform.anchoredPosition;
            posicao.x -= 200.0f * (Time.deltaTime * velocidadeAnim);
            esquerda.rectTransform.anchoredPosition = posicao;
            yield return null;
        }
        esquerda.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.7f);
        direita.gameObject.SetActive(true);
        while(direita.rectTransform.anchoredPosition.x < 200.0f)
        {
            Vector2 posicao = direita.rectTransform.anchoredPosition;
            posicao.x += 200.0f * (Time.deltaTime * velocidadeAnim);
            direita.rectTransform.anchoredPosition = posicao;
            yield return null;
        }
        direita.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.7f);
        cima.gameObject.SetActive(true);
        while(cima.rectTransform.anchoredPosition.y < 200.0f)
        {
            Vector2 posicao = cima.rectTransform.anchoredPosition;
            posicao.y += 200.0f * (Time.deltaTime * velocidadeAnim);
            cima.rectTransform.anchoredPosition = posicao;
            yield return null;
        }
        cima.gameObject.SetActive(false);
        // Removes the whole tutorial object once the up hint has finished.
        UnityEngine.Object.Destroy(gameObject);
    }
}
