using Kongregate;
using static Kongregate.KartridgeBindings;
using System;
using UnityEngine;

/// <summary>
/// Connects the Kartridge SDK and logs its events.
/// </summary>
public class KongregatePlatformService : IPlatformServiceHandler
{
    static KongregatePlatformService instance;

    // Default game ID used when none is provided by the environment.
    const uint editorGameId = 1000001;

    // This should be provided when released on the Kongregate site.
    uint gameId;

    public void Init()
    {

        // The static callback routes events to this field, so only the last initialised instance
        // receives them.
        instance = this;

        // Get the actual gameId if running in the Kongregate game client
        if (UInt32.TryParse(Environment.GetEnvironmentVariable("KONGREGATE_GAME_ID"), out gameId))
            Debug.Log("Using game ID from environment: " + gameId);
        else
        {
            // By default, use our placeholder editor game ID defined above.
            gameId = editorGameId;
            Debug.Log("Using default game ID: " + gameId);
        }

        KongregateAPI_Initialize(gameId, String.Empty, null);
        // The listener is a static method marked as a P/Invoke callback so native code can call it
        // under AOT.
        KongregateAPI_SetEventListener(OnKongregateEvent);
    }

    public void RunUpdate()
    {
        // Make sure that we're properly scheduling API's ticks and handling events
        // in the same thread where they came from.
        KongregateAPI_Update();

        // Whether the API server has responded with the user info at least once
        var isReady = KongregateAPI_IsReady();

        // Whether the API has been able to connect to the Kongregate services at least once
        var isConnected = KongregateAPI_IsConnected();
    }

    private void Destroy()
    {
        Debug.Log("Shutting down the Kongregate API");
        KongregateAPI_Shutdown();
    }

    // Using AOT to get our event and dispatch it to the game
    [MonoPInvokeCallback(typeof(KongregateEventListener))]
    static private void OnKongregateEvent(string name, string payload)
    {
        // Throws if an event arrives before Init has set the instance.
        instance.HandleKongregateEvent(name, payload);
    }

    private void HandleKongregateEvent(string name, string payload)
    {
        string message = "[Event:" + name + "] - " + payload;

        Debug.Log(message);

        switch (name)
        {
            // Sent when user info arrives; only whether a token exists is logged, never its value.
            case "user":
                Debug.Log("Username: " + KongregateServices_GetUsername() +
                          " (" + KongregateServices_GetUserId() + ")");

                var authToken = KongregateServices_GetGameAuthToken();
                Debug.Log("Updated Game Auth Token: " +
                          (string.IsNullOrEmpty(authToken) ? "<none>" : "<received>"));

                break;
        }
    }

    public void OnSubmitStat()
    {
        // Submit some statistics about the user
        int score;

        // The submitted score is a random number from 0 to 9999; Range excludes the upper bound
        // for ints.
        score = UnityEngine.Random.Range(0, 10000);
        Debug.Log("Submitting score: " + score);
        KongregateStats_Submit("score", score);
    }
}
