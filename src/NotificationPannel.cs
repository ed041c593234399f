/*
 * Most calls are passed to the Notification popup unchanged; only the achievement queue, the
 * reconnect state and the preview camera are kept here. Achievements are shown one at a time in
 * the order they were queued, and only while no other popup is open. SetLoading(false) ends a
 * loading message through Close, so a queued achievement can follow it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Holds the Notification popup and passes its Open calls on. Notification.Close comes back to Close
// here once the popup is hidden; Close then shows the next queued achievement a frame later, as a
// button (FullButtonEvent) may still close the popup after its callback closed it.
public class NotificationPannel : MonoBehaviour
{
    [SerializeField]
    private Notification Note;
    //The camera that draws the popup's 3D preview
    [SerializeField]
    private GameObject PreviewCam;

    /// <summary>
    /// PhotonConnection reads this flag to decide whether a failed connection is tried again after
    /// 3 seconds.
    /// </summary>
    public bool reconnecting;
    public ReconnectionState recState;

    private Queue<Achievement> Achievements = new Queue<Achievement>();

    /// <summary>
    /// True while the popup object is active, whatever kind of message it shows.
    /// </summary>
    public bool Open
    {
        get { return Note.gameObject.activeSelf; }
    }

    public void Close()
    {
        // A visible popup is only hidden here; the queue is served when Notification.Close calls
        // back with the popup already hidden.
        if (Open)
            Note.Close();
        else if (Achievements.Count > 0)
            Invoke("ShowAchievement", 0f);
    }

    void ShowAchievement()
    {
        // Checked again because another popup may have opened during the frame of delay; the
        // achievement then stays queued for the next Close.
        if (!Open && Achievements.Count > 0)
            Note.ShowPushNote("Achievement Unlocked!\n" + Achievements.Dequeue().name);
    }

    public void QueueNewAchievement(Achievement achievement)
    {
        Achievements.Enqueue(achievement);
        // Queued even while a popup is open, so it appears after that popup is closed.
        if (!Open)
            Close();
    }

    public void SetLoading(bool isLoading, string msg)
    {
        // Passing false closes whatever popup is showing, not just a loading message.
        if (isLoading)
            Note.OpenLoadingMessage("Loading", msg);
        else
            Close();
    }

    public void OpenReconnect(string MsgBody, ReconnectionState state)
    {
        // Kept on the panel, since the popup itself is only given the message text.
        recState = state;
        Note.OpenReconnecting(MsgBody);
    }

    public void OpenQuit(Action QuitEvent)
    {
        Note.OpenConformation("Do you want to quit?", QuitEvent);
    }

    public void ActivateCam(bool active)
    {
        PreviewCam.SetActive(active);
    }

    public void OpenBuyVehicle(Car Vehicle, UIVehicleicon IcontoPass, Action<Car> BuyWithCoinsEvent, bool IapAllowed)
    {
        Note.OpenBuyVehicle(Vehicle, IcontoPass, BuyWithCoinsEvent, IapAllowed);
    }

    public void OpenBuyPattern(PatternData Data, Action<PatternData> BuyWithCoinsEvent)
    {
        Note.OpenBuyPattern(Data, BuyWithCoinsEvent);
    }

    public void OpenPurchaseErrorCoin(int difrence, string PurchaseName)
    {
        Note.OpenPurchaseErrorCoin(difrence, PurchaseName);
    }

    public void OpenPurchaseSuccess(string PurchaseName, string MainText)
    {
        Note.OpenPurchaseSuccess(PurchaseName, MainText);
    }

    public void OpenPaintPurchase(PaintType type, Action BuyPaint, Car currentcar)
    {
        Note.OpenPaintPurchase(type, BuyPaint, currentcar);
    }

    public void ShowPushNote(string Message, bool isCoin, string amount)
    {
        Note.ShowPushNote(Message, isCoin, amount);
    }

    public void OpenIAPFailed(Unibill.PurchaseFailedEvent itemBoughtevent)
    {
        Note.OpenIAPFailed(itemBoughtevent);
    }

    public void OpenRestoredPurchase(bool restored, string restoredlist)
    {
        Note.OpenRestoredPurchase(restored, restoredlist);
    }

    public void OpenIapPaint(PurchasableItem item)
    {
        Note.OpenIapPaint(item);
    }

    public void OpenError(string Title, string MsgBody)
    {
        Note.OpenError(Title, MsgBody);
    }

    public void OpenLoadingMessage(string Title, string MsgBody)
    {
        Note.OpenLoadingMessage(Title, MsgBody);
    }

    public void OpenConformation(string msg, Action callback)
    {
        Note.OpenConformation(msg, callback);
    }

    public void OpenDailyLogin(int amount, int days, int nextAmount)
    {
        Note.OpenDailyLogin(amount, days, nextAmount);
    }

    public void OpenHourLogin(int amount)
    {
        Note.OpenHourLogin(amount);
    }
}
