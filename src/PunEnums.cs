/*
 * Declares enums for property targets, pull kinds, receiver groups, view sync modes and server
 * connections.
 */
using System;

[Flags]
public enum PropertyTypeFlag : byte
{
    None = 0x00,

    Game = 0x01,

    Actor = 0x02,

    /// <summary>
    /// Equals Game | Actor, setting both bits at once.
    /// </summary>
    GameAndActor = 0x03,
}

public enum PullType
{
	ColorTrigger,
	RandomPowerup
	
}

public enum ReceiverGroup : byte
{
    Others,

    All,

    MasterClient
}

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
public enum ServerConnection { MasterServer, GameServer, NameServer }
