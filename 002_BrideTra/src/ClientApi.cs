/*
 * Gives a client one shared entry point over the shared managers. Init registers the card
 * patterns. StartGame finds or creates the table under the hashed room and table id and the player
 * under its id, resets both, seats the player and loads the dealt cards. The search calls look the
 * player up again and delegate to its Search, returning null for an unknown player.
 */
using System.Collections.Generic;

namespace BrideTra
{
	public class ClientApi : CommonApi
	{
		/// <summary>
		/// Every access returns the instance held by InstanceClass&lt;ClientApi&gt;, so callers
		/// share one object.
		/// </summary>
		public static ClientApi Instance
		{
			get
			{
				return InstanceClass<ClientApi>.Instance;
			}
		}
		public void Init()
		{
			InstanceClass<CardPatternManager>.Instance.Init();
		}

		/// <summary>
		/// Always returns true. The table is reset with the level card before the player is bound
		/// to it, and the seat is set and the hand cleared before the new cards are loaded.
		/// </summary>
		public bool StartGame(uint roomId, uint tableId, int seatId, ulong playerId, int levelCard, List<int> cards)
		{

			// New tables get the room index and the raw table id; an existing table is only
			// re-initialised with the new level card.
			uint id = TableManager.HashTableId(roomId, tableId);
			Table table = InstanceClass<TableManager>.Instance.Find(id);
			if (table == null)
			{
				table = new Table();
				table.RoomIndex = roomId;
				table.TblIndex =tableId;
				InstanceClass<TableManager>.Instance.Add(id, table);
			}
			table.Init(levelCard);

			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
			{
				player = new Player();
				player.Id = playerId;
				InstanceClass<PlayerManager>.Instance.Add(player);
			}
			player.SetTable(table);
			player.SeatId = seatId;
			player.Clear();
			player.Init(cards);

			return true;
		}

		public List<CardResult> Search(ulong playerId, CardPatternEnum em)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
			{
				return null;
			}
			return player.Search(em);
		}

		//搜索炸弹的处理
		public List<CardResult> SearchBomb(ulong playerId)
		{
			Player player = InstanceClass<PlayerManager>.Instance.Find(playerId);
			if (player == null)
			{
				return null;
			}
			List<CardResult> bombArr = new List<CardResult>();
			List<CardResult> results = null;

			// The results are appended in this order, so all XiaoZhaDan hits come before any
			// WangZha hits.
			CardPatternEnum[] patterns = new CardPatternEnum[] { CardPatternEnum.XiaoZhaDan, CardPatternEnum.WangZha };
			foreach (CardPatternEnum pattern in patterns)
			{
				results = player.Search(pattern);
				if (results != null)
				{
					bombArr.AddRange(results);
				}
			}

			if (bombArr.Count == 0)
			{
				return null;
			}
			return bombArr;
		}
	}
}
