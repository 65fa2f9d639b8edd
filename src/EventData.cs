/*
 * The payload handed to Eee handlers: the event type and an untyped data object.
 */
using System;
using UnityEngine;

public class EventData
{
    public Enum type;
    public object data;
}
