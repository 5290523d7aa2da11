// Stand-in for TNet and its server: plain, one in-process server, a LAN lobby list, connections to it only.
using System.Collections.Generic;
using UnityEngine;

namespace TNet {
	public class BetterList<T> : List<T> {
		public int size => Count;
	}

	public class ServerList {
		public BetterList<Entry> list = new BetterList<Entry>();

		public class Entry {
			public string name;
			public int playerCount;
		}
	}
}

public static class TNLobbyClient {
	public static TNet.ServerList knownServers = new TNet.ServerList();
}

public static class TNManager {
	static TNet.ServerList.Entry server, connection;
	static string serverPassword;
	public static bool isThisMyObject;

	public static bool isConnected => connection != null;
	public static bool isHosting => isConnected && connection == server;

	// A LAN server is shown in the lobby list.
	public static TNet.ServerList.Entry StartServer(string name, string password, bool lan) {
		StopServer();
		server = new TNet.ServerList.Entry { name = name };
		serverPassword = password;
		if (lan) TNLobbyClient.knownServers.list.Add(server);
		return server;
	}

	public static void StopServer() {
		if (connection == server) Disconnect();
		TNLobbyClient.knownServers.list.Remove(server);
		server = null;
	}

	// Returns null when connected, else the reason.
	public static string Connect(TNet.ServerList.Entry entry, string password) {
		if (entry == null || entry != server) return "Unable to reach the server";
		if (password != serverPassword) return "Wrong password";
		Disconnect();
		connection = entry;
		entry.playerCount++;
		return null;
	}

	public static void Disconnect() {
		if (connection != null) connection.playerCount--;
		connection = null;
	}

	public static void LoadLevel(string levelName) => Application.LoadLevel(levelName);
}
