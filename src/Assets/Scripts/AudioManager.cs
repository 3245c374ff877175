/*
 * Holds one AudioSource for each game sound, with one method for each sound that only calls Play
 * on that source, so a field that is left unset makes its method throw a NullReferenceException.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource stageclear;
    public AudioSource gameclear;
    public AudioSource monshurt;
    public AudioSource moneydrop;
    public AudioSource eat;
    public AudioSource die;
    public AudioSource woosh;

    public void Playstageclear()
    {
        stageclear.Play();
    }

    public void PlayGameClear()
    {
        gameclear.Play();
    }

    public void Monshurt()
    {
        monshurt.Play();
    }

    public void MoneyDrop()
    {
        moneydrop.Play();
    }

    public void PlayEat()
    {
        eat.Play();
    }

    public void PlayDie()
    {
        die.Play();
    }

    public void PlayWoosh()
    {
        woosh.Play();
    }
}
