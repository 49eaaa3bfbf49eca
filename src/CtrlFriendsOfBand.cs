/*
 * Holds mail rows, an arrow flag and a clip scene, with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class CtrlFriendsOfBand : CtrlScene
{
    public List<MailRow> list = new List<MailRow>();
    public bool bDrawArrow = true;
    public CtrlClipScene clipScene = new CtrlClipScene();

    public CtrlFriendsOfBand() { }

    ~CtrlFriendsOfBand() { }
}
