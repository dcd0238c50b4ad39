/*
 * Sends one named operation to the server's player-catalog endpoint as a form POST, then polls the
 * resulting WWW request until it finishes or times out. A subclass constructor fills cmdName,
 * cmdChunk and usually cbRes. The owner then calls Execute once and Update repeatedly, checking
 * IsFinished to know when to stop. A finished reply is scanned for text between [res] tags
 * (success) or [err] tags (server error), and the outcome goes to the overridable CommandResponse
 * together with the elapsed time.
 */
using System;
using UnityEngine;

public class BLCommand
{
    /// <summary>
    /// Shared by every command and compared with accumTime on each Update, so a change also affects
    /// requests already pending.
    /// </summary>
    public static float TimeOut = 30.0f;

    protected CommandState state;
    protected const string ResBegin = "[res]";
    protected const string ResEnd = "[/res]";

    protected const string ResErrBegin = "[err]";
    protected const string ResErrEnd = "[/err]";

    protected WWW www;
    protected bool waiting = false;
    /// <summary>
    /// Seconds spent waiting, measured with the real-time clock so Time.timeScale does not affect
    /// it; reported to CommandResponse and checked against TimeOut.
    /// </summary>
    protected float accumTime = 0.0f;
    protected float lastTime = 0.0f;

    protected string cmdName;
    protected string cmdChunk;

    protected static string PlayerCatalogURL
    {
        get
        {
            return MonoBehaviorSingleton<GameServer>.Instance.GetBaseURL() + "/playercatalog";
        }
    }

    protected BlackLordRes cbRes;

    protected BLCommand()
    {
        state = CommandState.NotYetExecuted;
    }

    public void Execute()
    {
        // A command that has finished or timed out can run again: a fresh request is created and
        // the timer restarts from zero.
        if (state != CommandState.Executing)
        {
            WWWForm form = new WWWForm();
            form.AddField("op", cmdName);
            form.AddField("dt", cmdChunk);

            www = new WWW(PlayerCatalogURL, form);
            waiting = true;
            accumTime = 0.0f;
            // Starting lastTime at the moment of sending makes the first Update's dt cover the
            // time since Execute.
            lastTime = Time.realtimeSinceStartup;
            state = CommandState.Executing;       
        }
        else
        {
            Debug.LogErrorFormat("Cannot execute command {0} because is still executing.", cmdName);
        }
    }

    public void Update()
    {
        if (waiting)
        {
            float currentTime = Time.realtimeSinceStartup;
            float dt = currentTime - lastTime;
            lastTime = currentTime;

            if (www.isDone)
            {
                waiting = false;
                // State becomes Executed before CommandResponse runs, so IsFinished already
                // returns true inside the callback.
                state = CommandState.Executed;

                if (String.IsNullOrEmpty(www.error))
                {
                    string response = www.bytes.ASCIIGetString();

                    int beginIndex = response.IndexOf(ResBegin, StringComparison.Ordinal);
                    if (beginIndex != -1)
                    {
                        // The end tag is one character longer than the begin tag, so this length
                        // equals the end index minus the payload start: for "[res]abc[/res]" it is
                        // 8 - 0 - 6 + 1 = 3, giving "abc".
                        string data = response.Substring(beginIndex + ResBegin.Length, response.IndexOf(ResEnd, StringComparison.Ordinal) - beginIndex - ResEnd.Length + 1);
                        CommandResponse(true, data, accumTime);
                    }
                    else
                    {
                        beginIndex = response.IndexOf(ResErrBegin, StringComparison.Ordinal);
                        if (beginIndex != -1)
                        {
                            string data = response.Substring(beginIndex + ResErrBegin.Length, response.IndexOf(ResErrEnd, StringComparison.Ordinal) - beginIndex - ResErrEnd.Length + 1);
                            CommandResponse(false, data, accumTime);
                        }
                        else
                        {
                            CommandResponse(false, string.Format("Unknown server response. Response: {0} Error: {1}", response, www.error), accumTime);
                        }
                    }
                }
                else
                {
                    CommandResponse(false, www.error, accumTime);
                }
            }
            else
            {
                // Time accumulates only while the request is unfinished; at 0.5 s between calls,
                // the 61st unfinished Update brings accumTime to 30.5 and exceeds the 30 s
                // default.
                accumTime += dt;
                if (accumTime > TimeOut)
                {
                    waiting = false;
                    // Unlike on completion, the callback runs before state changes, so inside it
                    // IsFinished is still false and GetState still reports Executing.
                    CommandResponse(false, "Timeout", accumTime);
                    state = CommandState.TimeOut;
                }
            }
        }
    }

    public bool IsFinished()
    {
        return state == CommandState.Executed || state == CommandState.TimeOut;
    }

    public CommandState GetState()
    {
        return state;
    }

    protected virtual void CommandResponse(bool res, string data, float responseTime)
    {

    }
}

public class CmdCheckStartupGifts: BLCommand
{
    public CmdCheckStartupGifts(string playerId, BlackLordRes ber)
    {
        cmdName = "checkForStartupGifts";
        // The chunk is the current players version, a dot, then the player id after EncodeTo64.
        cmdChunk = string.Format("{0}.{1}", PlayerEditorMenu.CurrentPlayersVersion, playerId.EncodeTo64());
        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
        {
            if (res)
            {
                // Only successful payloads go through DecodeFrom64; error, timeout and
                // unknown-response text reaches the callback unchanged.
                cbRes(res, data.DecodeFrom64());
            }
            else
            {
                cbRes(res, data);
            }
        }                               
    }
}

public class CmdRedeemGiftCode : BLCommand
{
    public CmdRedeemGiftCode(string code, BlackLordRes ber)
    {
        cmdName = "redeemGiftCode";
        // Same layout as the startup-gift check, with the gift code in place of the player id.
        cmdChunk = string.Format("{0}.{1}", PlayerEditorMenu.CurrentPlayersVersion, code.EncodeTo64());
        cbRes = ber;
    }

    protected override void CommandResponse(bool res, string data, float responseTime)
    {
        if (cbRes != null)
        {
            if (res)
            {
                cbRes(res, data.DecodeFrom64());
            }
            else
            {
                cbRes(res, data);
            }
        }
    }
}
