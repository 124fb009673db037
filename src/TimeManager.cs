/*
 * Runs one named countdown whose start moment is kept in the game status under its name, so it
 * continues across restarts. When the save is used, the start moment is loaded, or written now if
 * missing, and a coroutine checks every half second whether the length has passed. On expiry it
 * calls the callback with the name, removes the saved entry and destroys its own game object.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

//Cuando se habilita pregunta si el punto temporizado ha caducado o no, a traves delo guardado
public class TimeManager : MonoBehaviour
{
    GameStatusTracker gameStatus;

    UnityAction<string> OnCompleteMethod;

    DateTime savedTime;
    TimeSpan expireTime;
    string saveName;

    private GameStatusTracker GameStatus
    {
        get
        {
            if (gameStatus == null)
                gameStatus = Singleton<GameManager>.Instance.GameStatus;
            return gameStatus;
        }
    }


    /// <summary>
    /// With writeInSave false nothing is loaded or started; InitWriteInSave can start the countdown
    /// later, and it and CheckIfExistInSave rely on the name set here.
    /// </summary>
    public void Init(string name,TimeSpan _expireTime, UnityAction<string> _onCompleteMethod, bool writeInSave)
    {
        expireTime = _expireTime;
        saveName = name;
        OnCompleteMethod = _onCompleteMethod;

        if(writeInSave)
        {
            savedTime = LoadTime(saveName);
            CheckIfTimeExpire();
        }
    }

    public void InitWriteInSave()
    {
        savedTime = LoadTime(saveName);
        CheckIfTimeExpire();
    }

    public bool CheckIfExistInSave()
    {
        return GameStatus.CheckIfExistInTimeHolder(saveName);
    }

    void CheckIfTimeExpire()
    {
        StartCoroutine(Countdown());
    }

    System.Collections.IEnumerator Countdown()
    {
        while (true)
        {
            TimeSpan difference = SubstractTime(savedTime);

            // Whole seconds are divided as integers, so the result turns positive only once
            // elapsed time reaches the length: with 60 seconds, 59.9 elapsed gives 0 and 61 gives
            // 1.
            if ((int)difference.TotalSeconds / (int)expireTime.TotalSeconds > 0)
            {
                OnCompleteMethod(saveName);
                TimeExipre();
            }
            yield return new WaitForSeconds(0.5f);
        }        
    }

    public void TimeExipre()
    {
        GameStatus.DeleteTimeFromTimeHolder(saveName);
        GameStatus.SaveGameStatus(false);
        StopAllCoroutines();
        Destroy(gameObject);
    }

    /// <summary>
    /// Elapsed time minus the length is negative while time remains, so its absolute value is what
    /// is left: 10 minutes into a one hour timer gives 50 minutes, or about 0.83 hours.
    /// </summary>
    public double GetRemainingHours()
    {
        TimeSpan difference = SubstractTime(savedTime);
        difference = difference.Subtract(expireTime);
        return Math.Abs(difference.TotalHours);
    }

    public double GetRemainingMinutes()
    {
        TimeSpan difference = SubstractTime(savedTime);
        difference = difference.Subtract(expireTime);
        return Math.Abs(difference.TotalMinutes);
    }

    public double GetRemainingSeconds()
    {
        TimeSpan difference = SubstractTime(savedTime);
        difference = difference.Subtract(expireTime);
        return Math.Abs(difference.TotalSeconds);
    }

    /// <summary>
    /// Unlike the other getters this keeps the sign, so it is negative while time remains.
    /// </summary>
    public TimeSpan GetRemainingTimeSpan()
    {
        TimeSpan difference = SubstractTime(savedTime);
        difference = difference.Subtract(expireTime);
        return difference;
    }

    public string GetRemainingTime()
    {
        TimeSpan clock = SubstractTime(savedTime);
        clock = clock.Subtract(expireTime);

        return string.Format("{0:D2}:{1:D2}:{2:D2}", Mathf.Abs(clock.Hours), Mathf.Abs(clock.Minutes), Mathf.Abs(clock.Seconds));
    }

    TimeSpan SubstractTime(DateTime oldTime)
    {
        return DateTime.Now.Subtract(oldTime);
    }

    /// <summary>
    /// A missing entry is created with the current moment, which starts a fresh countdown; a found
    /// entry is read back from the binary form SaveTime writes.
    /// </summary>
    public DateTime LoadTime(string saveName)
    {
        if (!GameStatus.CheckIfExistInTimeHolder(saveName))
        {
            SaveTime(saveName);
            return DateTime.Now;
        }
        else
        {
            return DateTime.FromBinary(Convert.ToInt64(GameStatus.GetValueFromKeyTimeHodler(saveName)));
        }
        
    }

    public void SaveTime(string saveName)
    {
        GameStatus.AddTimeToTimeHolder(saveName, DateTime.Now.ToBinary().ToString(), expireTime.ToString());
        GameStatus.SaveGameStatus(false);
    }
}
