/*
 * Runs a game state machine with a stack of suspended states and a parallel stack of focused scene
 * controls. callState pushes the current state, and returnState pops it back and unfocuses the top
 * control; return2Root unwinds everything to state 5. OnNextFrame runs once per frame and detects
 * state or scene changes by comparing against nLastState and nLastScene, then restarts nAniTicker.
 * Setting either last value to -1 forces that restart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainBase : Ctrl
{
    public long nGameState;
    public long nLastState;
    public long nScene;
    public long nLastScene;
    public long nAniTicker;

    public Ctrl focusedCtrl;

    public Stack<long> stkState = new Stack<long>();
    /// <summary>
    /// focusingCtrl and unfocusingCtrl keep focusedCtrl equal to the top of this stack, or null
    /// when it is empty.
    /// </summary>
    public Stack<CtrlScene> focusedList = new Stack<CtrlScene>();


    public void callState(int nNewGameState, bool bFree = true)
    {
        // With bFree false, the current control stays focused while the new state runs.
        if (bFree)
            unfocusingCtrl();
        stkState.Push(nGameState);
        nGameState = nNewGameState;
    }

    public void returnState()
    {
        unfocusingCtrl();
        if (stkState.Count > 0)
            nGameState = stkState.Pop();
        nLastState = -1;
    }

    public long getLastState()
    {
        return stkState.Count > 0 ? stkState.Peek() : 0;
    }

    public bool return2Root()
    {
        // Returns false only when the stack is empty and the state is already 5; otherwise every
        // pop also unfocuses one control.
        if (stkState.Count > 0)
        {
            nLastState = -1;
        }
        else
        {
            if (nGameState == 5)
                return false;
        }

        while (stkState.Count > 0)
            returnState();
        nGameState = 5;
        return true;
    }

    protected CtrlScene getPrevCtrlScene()
    {
        // Needs at least two entries; the top is popped and pushed back, so the stack ends
        // unchanged.
        if (focusedList.Count <= 1)
            return null;

        CtrlScene currScene = focusedList.Pop();
        CtrlScene prevScene = focusedList.Peek();
        focusedList.Push(currScene);
        return prevScene;
    }

    protected void resetState(int nState)
    {
        nLastState = -1;
        nGameState = nState;

        while (focusedList.Count > 0)
            unfocusingCtrl();
        stkState.Clear();
    }

    protected void jumpState(int nState, int nScene)
    {
        // Because nLastState matches the new state, OnNextFrame keeps nScene, while nLastScene =
        // -1 still restarts the ticker; jumpState(3, 2) enters state 3 at scene 2 with nAniTicker
        // at 0 on the next frame.
        nGameState = nLastState = nState;
        this.nScene = nScene;
        nLastScene = -1;
    }

    protected void OnNextFrame()
    {
        ++nAniTicker;

        if (nGameState != nLastState)
        {
            nAniTicker = nScene = nLastScene = 0;
            nLastState = nGameState;
        }
        else if (nScene != nLastScene)
        {
            nAniTicker = 0;
            nLastScene = nScene;
        }
    }

    ///////////////////////////////////////     CTRL     ////////////////////////////////////////



    public void focusingCtrl(CtrlScene ctrl)
    {
        ctrl.prepare();

        focusedCtrl = ctrl;
        focusedList.Push(ctrl);
    }

    public void unfocusingCtrl()
    {
        if (null == focusedCtrl)
            return;

        // Children are removed and the control is released before it leaves the stack.
        focusedCtrl.removeAllChild();
        focusedCtrl.release();
        focusedList.Pop();
        focusedCtrl = focusedList.Count > 0 ? focusedList.Peek() : null;
    }
}
