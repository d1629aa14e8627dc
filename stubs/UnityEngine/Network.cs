// Stand-in for Unity's networking and master server, between the windows of one process: messages to a
// window are queued and delivered in order at its next frame. The server relays, keeps the buffered RPCs
// and every Network.Instantiate, and replays them to each client that joins later.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum NetworkConnectionError { NoError, ConnectionFailed, TooManyConnectedPlayers }
	public enum NetworkDisconnection { LostConnection, Disconnected }
	/// <summary>
	/// Carries no fields in this stub. Unity's NetworkMessageInfo gives the sender, timestamp and
	/// networkView.
	/// </summary>
	public struct NetworkMessageInfo { }

	public struct NetworkPlayer
	{
		internal int index;
		internal NetworkPlayer(int index) { this.index = index; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.index == b.index;
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.index != b.index;
		public override bool Equals(object o) => o is NetworkPlayer p && p.index == index;
		public override int GetHashCode() => index;
		public override string ToString() => index.ToString();
	}

	internal class Peer
	{
		public Engine Server;
		public bool IsServer, Connecting;
		public int Player = -1, Port, Connections, NextPlayer, Views;
		public readonly List<Engine> Clients = new List<Engine>();
		public readonly List<(int From, Action<Engine> Replay)> Buffer = new List<(int From, Action<Engine> Replay)>();

		public void Reset()
		{
			Server = null;
			IsServer = false;
			Player = -1;
			Clients.Clear();
			Buffer.Clear();
		}
	}

	public class HostData
	{
		public string gameType, gameName, comment;
		public string[] ip;
		public int port, connectedPlayers, playerLimit;
		internal Engine server;
	}

	public class BitStream
	{
		readonly List<object> values;
		int read;
		public bool isWriting;
		internal BitStream(List<object> values, bool writing) { this.values = values; isWriting = writing; }
		public void Serialize(ref Vector3 value) => value = (Vector3)Pass(value);
		public void Serialize(ref Quaternion value) => value = (Quaternion)Pass(value);
		object Pass(object value) { if (isWriting) { values.Add(value); return value; } return values[read++]; }
	}

	public class NetworkView : Behaviour
	{
		internal string viewID;
		public NetworkPlayer owner;
		public Component observed;
		public bool isMine => owner == Network.player;

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			Engine e = Engine.Current;
			Engine server = e.Net.Server;
			if (server == null) return;
			if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) server.Net.Buffer.Add((e.Net.Player, t => Send(t, name, args)));
			if (mode == RPCMode.Server) { if (e.Net.IsServer) Deliver(e, viewID, name, args); else Send(server, name, args); return; }
			foreach (Engine t in Network.Others(e)) Send(t, name, args);
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered) Deliver(e, viewID, name, args);
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			Engine e = Engine.Current;
			if (target == Network.player) Deliver(e, viewID, name, args);
			else foreach (Engine t in Network.Others(e).Where(t => t.Net.Player == target.index)) Send(t, name, args);
		}

		void Send(Engine target, string name, object[] args)
		{
			string id = viewID;
			Network.Post(target, () => Deliver(target, id, name, args));
		}

		internal static NetworkView Find(Engine e, string id) =>
			e.Objects.SelectMany(g => g.components.OfType<NetworkView>()).FirstOrDefault(v => v.viewID == id);

		// Calls the [RPC] methods of that name on the view's object in the target window.
		static void Deliver(Engine e, string id, string name, object[] args)
		{
			NetworkView view = Find(e, id);
			if (view == null) { e.Log("RPC " + name + ": view " + id + " not found"); return; }
			foreach (Component c in view.gameObject.components.ToList())
			{
				MethodInfo m = Engine.FindMethod(c.GetType(), name, args.Length);
				if (m != null && m.IsDefined(typeof(RPC), true) && m.GetParameters().Length == args.Length) e.Call(c, name, args);
			}
		}
	}

	public static class Network
	{
		public static NetworkPlayer player => new NetworkPlayer(Engine.Current.Net.Player);
		public static bool isServer => Engine.Current.Net.IsServer;

		internal static void Post(Engine target, Action message) => target.Inbox.Add(message);

		internal static IEnumerable<Engine> Others(Engine e)
		{
			Engine server = e.Net.Server;
			return server == null ? new Engine[0] : new[] { server }.Concat(server.Net.Clients).Where(t => t != e).ToList();
		}

		/// <summary>
		/// useNat is ignored here, whereas Unity uses it to set up NAT punchthrough. The connection
		/// count becomes the cap that Connect checks when a client joins.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			Engine e = Engine.Current;
			e.Net.Reset();
			e.Net.Server = e;
			e.Net.IsServer = true;
			e.Net.Player = 0;
			e.Net.Port = listenPort;
			e.Net.Connections = connections;
			e.Broadcast("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		// The server window on that port accepts at its next frame while a connection is free.
		public static NetworkConnectionError Connect(HostData host)
		{
			Engine client = Engine.Current;
			Engine server = Engine.All.FirstOrDefault(s => s.Net.IsServer && !s.Closed && s.Net.Port == host.port);
			if (client.Net.Server != null || client.Net.Connecting) return NetworkConnectionError.NoError;
			if (server == null)
			{
				Post(client, () => client.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
				return NetworkConnectionError.NoError;
			}
			client.Net.Connecting = true;
			Post(server, () =>
			{
				if (server.Net.Clients.Count >= server.Net.Connections)
				{
					Post(client, () => { client.Net.Connecting = false; client.Broadcast("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers); });
					return;
				}
				int number = client.Net.Player = ++server.Net.NextPlayer;
				server.Net.Clients.Add(client);
				Post(client, () =>
				{
					client.Net.Connecting = false;
					client.Net.Server = server;
					client.Broadcast("OnConnectedToServer");
				});
				foreach (var buffered in server.Net.Buffer.ToList()) buffered.Replay(client);
				server.Broadcast("OnPlayerConnected", new NetworkPlayer(number));
			});
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			Engine e = Engine.Current;
			Engine server = e.Net.Server;
			if (server == null) return;
			if (e.Net.IsServer)
			{
				foreach (Engine c in e.Net.Clients)
					Post(c, () => { c.Net.Reset(); c.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected); });
				MasterServer.UnregisterHost();
			}
			else
			{
				var left = new NetworkPlayer(e.Net.Player);
				server.Net.Clients.Remove(e);
				Post(server, () => server.Broadcast("OnPlayerDisconnected", left));
			}
			e.Net.Reset();
			e.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		// On the server: forgets the buffered RPCs and Network.Instantiate calls that the player sent.
		public static void RemoveRPCs(NetworkPlayer player) => Engine.Current.Net.Buffer.RemoveAll(b => b.From == player.index);

		// Makes the same prefab (by its place in the window's prefab list) in every window, with one view id.
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Engine e = Engine.Current;
			int index = e.Prefabs.IndexOf(Object.GameObjectOf(prefab));
			// View ids read "player/counter", and each view in the copy gets ".n" added in tree
			// order. Every window walks the same prefab tree, so the same view ends up with the
			// same id everywhere.
			string id = e.Net.Player + "/" + ++e.Net.Views;
			var owner = player;
			Type type = prefab.GetType();
			Func<Engine, Object> make = t =>
			{
				var copy = (GameObject)t.Instantiate(t.Prefabs[index], position, rotation);
				int n = 0;
				foreach (GameObject g in Engine.Tree(copy))
					foreach (NetworkView v in g.components.OfType<NetworkView>()) { v.viewID = id + "." + n++; v.owner = owner; }
				return type == typeof(GameObject) ? copy : copy.GetComponent(type);
			};
			foreach (Engine t in Others(e)) Post(t, () => make(t));
			e.Net.Server?.Net.Buffer.Add((e.Net.Player, t => Post(t, () => make(t))));
			return make(e);
		}

		// Each view that a window owns, observing a Transform or a behaviour with OnSerializeNetworkView,
		// writes its state to the other windows, which read it into their copy.
		internal static void Sync(Engine e)
		{
			if (e.Net.Server == null) return;
			foreach (NetworkView view in e.Live<NetworkView>().Where(v => v.viewID != null && v.isMine && v.observed))
			{
				var values = new List<object>();
				if (!(view.observed is Transform) && Engine.FindMethod(view.observed.GetType(), "OnSerializeNetworkView", 2) == null) continue;
				Observe(e, view.observed, new BitStream(values, true));
				string id = view.viewID;
				foreach (Engine t in Others(e))
					Post(t, () =>
					{
						NetworkView copy = NetworkView.Find(t, id);
						if (copy && copy.observed) Observe(t, copy.observed, new BitStream(values, false));
					});
			}
		}

		static void Observe(Engine e, Component observed, BitStream stream)
		{
			if (observed is Transform t)
			{
				Vector3 position = t.position;
				Quaternion rotation = t.rotation;
				stream.Serialize(ref position);
				stream.Serialize(ref rotation);
				t.position = position;
				t.rotation = rotation;
			}
			else e.Call(observed, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
		}
	}

	// One master server for every window, as on one machine.
	public static class MasterServer
	{
		internal static readonly List<HostData> Hosts = new List<HostData>();

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			Engine e = Engine.Current;
			if (!e.Net.IsServer) return;
			UnregisterHost();
			Hosts.Add(new HostData { gameType = gameTypeName, gameName = gameName, comment = comment, server = e });
		}

		public static void UnregisterHost() => Hosts.RemoveAll(h => h.server == Engine.Current);

		public static void RequestHostList(string gameTypeName) =>
			Engine.Current.HostList = Hosts.Where(h => h.gameType == gameTypeName && Engine.All.Contains(h.server)).Select(h => new HostData
			{
				gameType = h.gameType, gameName = h.gameName, comment = h.comment, ip = new[] { "127.0.0.1" },
				port = h.server.Net.Port, connectedPlayers = h.server.Net.Clients.Count, playerLimit = h.server.Net.Connections
			}).ToArray();

		public static HostData[] PollHostList() => Engine.Current.HostList;
		public static void ClearHostList() => Engine.Current.HostList = new HostData[0];
	}
}
