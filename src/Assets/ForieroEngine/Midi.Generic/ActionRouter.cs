/*
 * Carries the handlers for one action: an OSC and a LanleVikMessage handler pair, or one shared
 * handler, with the other fields left null.
 */
using System;
using BraraRio;

public class ActionRouter
{
    public Action<OscMessage> oscMethod;
    public Action<LanleVikMessage> protobufMethod;
    public Action sharedMethod;

    public ActionRouter(Action<OscMessage> oscMethod, Action<LanleVikMessage> protobufMethod)
    {
        this.oscMethod = oscMethod;
        this.protobufMethod = protobufMethod;
    }

    public ActionRouter(Action sharedMethod)
    {
        this.sharedMethod = sharedMethod;
    }
}
