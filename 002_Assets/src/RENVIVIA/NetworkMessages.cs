/*
 * These classes turn lobby, profile, minimon, ranking, function-open and map-reward messages into
 * bytes and back through a BinaryWriter or BinaryReader. Each class keeps GetLength, Save and Load
 * in step: GetLength adds up per-field sizes in the order Save writes the fields, and Load reads
 * them back in that same order. A standalone message begins with its 4-byte identifier, written
 * big-endian. After SetSubMessageFlag(true) that identifier is left out of all three, so writer
 * and reader must agree on the flag. Every collection goes on the wire as a big-endian Int32 count
 * followed by its entries.
 */
using System.Collections.Generic;
using RENVIVIA.Translator;
using System.IO;

namespace RENVIVIA {

/// <summary>
/// The wire layout is: the identifier unless this is a sub-message, currentLevelId,
/// lastUnlockChapterId, the two longs, then the levelPlayInfo count and pairs, then the
/// friendsLevelPlayInfo count and pairs; any change to one method must be mirrored in the other
/// two.
/// </summary>
public sealed class RES_V210_LobbyInfo : RENVIVIA.IMessage {
	public const int nMsgID = 252152922;
	/// <summary>
	/// When true, the identifier is not counted, written or checked. The constructor sets it false,
	/// so a new instance behaves as a standalone message.
	/// </summary>
	private bool bSubMessageFlag;
	public RES_V210_LobbyInfo() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	/// <summary>
	/// Adding a field to Save without adding its size here makes the reported length shorter than
	/// the bytes actually written.
	/// </summary>
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+= Serializer.GetUIntLength(this.currentLevelId);
		ret_+= Serializer.GetUIntLength(this.lastUnlockChapterId);
		ret_+= Serializer.GetLongLength(this.lastChapterUnlockDate);
		ret_+= Serializer.GetLongLength(this.lastBossSuggestionPurchaseDate);
		// The literal 4 covers the Int32 dictionary count that Save writes directly with
		// BinaryWriter rather than through Serializer. An empty map therefore still adds exactly 4
		// bytes and nothing more.
		ret_+=4;
		foreach(var vkp in this.levelPlayInfo) {
			ret_+= Serializer.GetUIntLength(vkp.Key);
			ret_+= Serializer.GetMessageLength(vkp.Value);
		}
		ret_+=4;
		foreach(var vkp in this.friendsLevelPlayInfo) {
			ret_+= Serializer.GetUIntLength(vkp.Key);
			ret_+= Serializer.GetMessageLength(vkp.Value);
		}
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			// HostToNetworkOrder puts the identifier in big-endian byte order, so it reads the
			// same on any host; Load reverses it with NetworkToHostOrder.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveUInt(stream,this.currentLevelId);
		Serializer.SaveUInt(stream,this.lastUnlockChapterId);
		Serializer.SaveLong(stream,this.lastChapterUnlockDate);
		Serializer.SaveLong(stream,this.lastBossSuggestionPurchaseDate);
		// The count goes ahead of the pairs so Load knows how many key/value pairs to read. Pairs
		// follow in the dictionary's enumeration order, which is not sorted by key.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.levelPlayInfo.Count));// level_list_t(Dictionary) count
		foreach(var vkp in this.levelPlayInfo) {
			Serializer.SaveUInt(stream,vkp.Key);
			Serializer.SaveMessage(stream,vkp.Value);
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.friendsLevelPlayInfo.Count));// fd_level_list_t(Dictionary) count
		foreach(var vkp in this.friendsLevelPlayInfo) {
			Serializer.SaveUInt(stream,vkp.Key);
			Serializer.SaveMessage(stream,vkp.Value);
		}
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			// The identifier is checked before any field is read. A mismatch throws with every
			// field unchanged, although the reader has already moved 4 bytes forward.
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("RES_V210_LobbyInfo.Load() - Invalid message identifier");
			}
		}
		this.currentLevelId = Serializer.LoadUInt(stream);
		this.lastUnlockChapterId = Serializer.LoadUInt(stream);
		this.lastChapterUnlockDate = Serializer.LoadLong(stream);
		this.lastBossSuggestionPurchaseDate = Serializer.LoadLong(stream);
		// Clearing first means a reused instance does not merge old entries with new ones. If a
		// later read throws, the map keeps only the entries added before the failure.
		this.levelPlayInfo.Clear();
		var count_1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());// level_list_t(Dictionary) count
		// A count of zero, or a negative value, skips the loop and leaves the map empty.
		for( var i_1 = 0; i_1 < count_1; ++i_1 ) {
			var tempKey_1 = Serializer.LoadUInt(stream);
			// A new value object is built for each entry, so no two keys share one instance.
			var tempObj_1 = new LEVEL_PLAYINFO();
			Serializer.LoadMessage(stream,tempObj_1);
			// Dictionary.Add throws ArgumentException if the stream repeats a key, which stops the
			// load partway.
			this.levelPlayInfo.Add(tempKey_1,tempObj_1);
		}
		this.friendsLevelPlayInfo.Clear();
		// This map is read only after the first map is complete, which matches the order Save
		// writes them in.
		var count_2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());// fd_level_list_t(Dictionary) count
		for( var i_2 = 0; i_2 < count_2; ++i_2 ) {
			var tempKey_2 = Serializer.LoadUInt(stream);
			var tempObj_2 = new FRIENDS_LEVEL_PLAYINFO();
			Serializer.LoadMessage(stream,tempObj_2);
			this.friendsLevelPlayInfo.Add(tempKey_2,tempObj_2);
		}
	}
	/// <summary>
	/// Set this before calling GetLength, Save or Load, because all three branch on it.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public uint currentLevelId;
	public uint lastUnlockChapterId;
	public long lastChapterUnlockDate;
	public long lastBossSuggestionPurchaseDate;
	/// <summary>
	/// These maps are created with the object, so GetLength and Save can enumerate a new instance
	/// without null checks. Load refills the same dictionary instances rather than replacing them.
	/// </summary>
	public Dictionary<uint,LEVEL_PLAYINFO> levelPlayInfo = new Dictionary<uint,LEVEL_PLAYINFO>();
	public Dictionary<uint,FRIENDS_LEVEL_PLAYINFO> friendsLevelPlayInfo = new Dictionary<uint,FRIENDS_LEVEL_PLAYINFO>();
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// Layout: the identifier unless this is a sub-message, then one uint-keyed map of nested piece
/// messages, stored as a count and then key/message pairs.
/// </summary>
public sealed class RES_V220_MinimonPuzzlePieceInfo : RENVIVIA.IMessage {
	public const int nMsgID = 190846058;
	private bool bSubMessageFlag;
	public RES_V220_MinimonPuzzlePieceInfo() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		// The 4 bytes for the map count, which Save writes directly rather than through
		// Serializer.
		ret_+=4;
		foreach(var vkp in this.mapPiecesInfo) {
			ret_+= Serializer.GetUIntLength(vkp.Key);
			ret_+= Serializer.GetMessageLength(vkp.Value);
		}
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.mapPiecesInfo.Count));// map_pieces_t(Dictionary) count
		foreach(var vkp in this.mapPiecesInfo) {
			Serializer.SaveUInt(stream,vkp.Key);
			Serializer.SaveMessage(stream,vkp.Value);
		}
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("RES_V220_MinimonPuzzlePieceInfo.Load() - Invalid message identifier");
			}
		}
		this.mapPiecesInfo.Clear();
		var count_1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());// map_pieces_t(Dictionary) count
		for( var i_1 = 0; i_1 < count_1; ++i_1 ) {
			var tempKey_1 = Serializer.LoadUInt(stream);
			// Each entry gets its own fresh object, which Serializer.LoadMessage fills from the
			// stream.
			var tempObj_1 = new MINIMON_PUZZLE_PIECE_INFO();
			Serializer.LoadMessage(stream,tempObj_1);
			// A repeated key in the stream makes Add throw, and the map keeps the entries read
			// before it.
			this.mapPiecesInfo.Add(tempKey_1,tempObj_1);
		}
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public Dictionary<uint,MINIMON_PUZZLE_PIECE_INFO> mapPiecesInfo = new Dictionary<uint,MINIMON_PUZZLE_PIECE_INFO>();
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// Maps string keys to int values. Each key is written with the "utf-8" encoding name and its value
/// follows it directly.
/// </summary>
public sealed class RES_V230_LobbyMinimonSimpleInfo : RENVIVIA.IMessage {
	public const int nMsgID = 242839498;
	private bool bSubMessageFlag;
	public RES_V230_LobbyMinimonSimpleInfo() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+=4;
		foreach(var vkp in this.mapMinimonInfo) {
			// The same encoding name must be passed here, in Save and in Load, because a string's
			// byte size depends on its encoding.
			ret_+= Serializer.GetStringLength(vkp.Key,"utf-8");
			ret_+= Serializer.GetIntLength(vkp.Value);
		}
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.mapMinimonInfo.Count));// map_ minimon_info count
		foreach(var vkp in this.mapMinimonInfo) {
			Serializer.SaveString(stream,vkp.Key, "utf-8");
			Serializer.SaveInt(stream,vkp.Value);
		}
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("RES_V230_LobbyMinimonSimpleInfo.Load() - Invalid message identifier");
			}
		}
		this.mapMinimonInfo.Clear();
		var count_1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());// map_ minimon_info count
		for( var i_1 = 0; i_1 < count_1; ++i_1 ) {
			// Key and value are read in the order Save wrote them: the string first, then the int.
			var tempKey_1 = Serializer.LoadString(stream , "utf-8");
			var tempObj_1 = Serializer.LoadInt(stream);
			this.mapMinimonInfo.Add(tempKey_1,tempObj_1);
		}
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public Dictionary<string,int> mapMinimonInfo = new Dictionary<string,int>();
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// The only payload is the string mid. On the wire this request differs from the minimon request
/// further down only by its identifier.
/// </summary>
public sealed class REQ_V230_LobbyProfileDetailInfo : RENVIVIA.IMessage {
	public const int nMsgID = 78915450;
	private bool bSubMessageFlag;
	public REQ_V230_LobbyProfileDetailInfo() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+= Serializer.GetStringLength(this.mid,"utf-8");
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveString(stream,this.mid, "utf-8");
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("REQ_V230_LobbyProfileDetailInfo.Load() - Invalid message identifier");
			}
		}
		this.mid = Serializer.LoadString(stream , "utf-8");
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	/// <summary>
	/// This field starts out null until it is assigned or loaded.
	/// </summary>
	public string mid;
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// Layout: the identifier unless this is a sub-message, then the heartSent boolean, then the nested
/// profileInfo message.
/// </summary>
public sealed class RES_V230_LobbyProfileDetailInfo : RENVIVIA.IMessage {
	public const int nMsgID = 169708714;
	private bool bSubMessageFlag;
	public RES_V230_LobbyProfileDetailInfo() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+= Serializer.GetBooleanLength(this.heartSent);
		// The nested message's size comes from Serializer.GetMessageLength, so profileInfo must be
		// non-null here, just as it must be in Save.
		ret_+= Serializer.GetMessageLength(this.profileInfo);
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveBoolean(stream,this.heartSent);
		Serializer.SaveMessage(stream,this.profileInfo);
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("RES_V230_LobbyProfileDetailInfo.Load() - Invalid message identifier");
			}
		}
		this.heartSent = Serializer.LoadBoolean(stream);
		// The field is passed by reference value, so it keeps pointing at the same instance, and
		// whatever LoadMessage reads goes into that existing object.
		Serializer.LoadMessage(stream,this.profileInfo);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public bool heartSent;
	/// <summary>
	/// It is created with the message so Load has an object to fill and GetLength and Save have
	/// something to measure.
	/// </summary>
	public LOBBY_PROFILE_USER_INFO profileInfo = new LOBBY_PROFILE_USER_INFO();
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// This has the same single-string layout as REQ_V230_LobbyProfileDetailInfo, and only the
/// identifier tells the two apart.
/// </summary>
public sealed class REQ_V230_LobbyMinimonDetailInfo : RENVIVIA.IMessage {
	public const int nMsgID = 174513018;
	private bool bSubMessageFlag;
	public REQ_V230_LobbyMinimonDetailInfo() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+= Serializer.GetStringLength(this.mid,"utf-8");
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveString(stream,this.mid, "utf-8");
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("REQ_V230_LobbyMinimonDetailInfo.Load() - Invalid message identifier");
			}
		}
		this.mid = Serializer.LoadString(stream , "utf-8");
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public string mid;
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// Layout: the identifier unless this is a sub-message, the mid string, then a count and a list of
/// nested minimon messages.
/// </summary>
public sealed class RES_V230_LobbyMinimonDetailInfo : RENVIVIA.IMessage {
	public const int nMsgID = 122385546;
	private bool bSubMessageFlag;
	public RES_V230_LobbyMinimonDetailInfo() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+= Serializer.GetStringLength(this.mid,"utf-8");
		// The 4 bytes for the list count that Save writes before the elements.
		ret_+=4;
		foreach(var vobj in this.vecMinimonInfo) {
			ret_+= Serializer.GetMessageLength(vobj);
		}
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveString(stream,this.mid, "utf-8");
		// Save writes the elements in list order and Load appends them in the order it reads them,
		// so the element order survives a round trip.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.vecMinimonInfo.Count));// vec_minimon_info count 
		foreach(var vobj_1 in this.vecMinimonInfo) {
			Serializer.SaveMessage(stream,vobj_1);
		}
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("RES_V230_LobbyMinimonDetailInfo.Load() - Invalid message identifier");
			}
		}
		this.mid = Serializer.LoadString(stream , "utf-8");
		this.vecMinimonInfo.Clear();
		var count_1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());// vec_minimon_info count 
		for( var i_1 = 0; i_1 < count_1; ++i_1 ) {
			// Each element is a new object, so elements loaded from the stream never share an
			// instance.
			var tempObj_1 = new LOBBY_PROFILE_MINIMON_INFO();
 			Serializer.LoadMessage(stream, tempObj_1);
			this.vecMinimonInfo.Add(tempObj_1);
		}
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public string mid;
	public List<LOBBY_PROFILE_MINIMON_INFO> vecMinimonInfo = new List<LOBBY_PROFILE_MINIMON_INFO>();
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// This class has no payload. As a standalone message it is just the 4-byte identifier; as a
/// sub-message GetLength returns 0 and Save writes nothing.
/// </summary>
public sealed class REQ_RivalNPCRanking : RENVIVIA.IMessage {
	public const int nMsgID = 181811546;
	private bool bSubMessageFlag;
	public REQ_RivalNPCRanking() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
	}
	/// <summary>
	/// Load only checks the identifier, because there are no fields to read after it.
	/// </summary>
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("REQ_RivalNPCRanking.Load() - Invalid message identifier");
			}
		}
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// Layout: the identifier unless this is a sub-message, the resultCode int, then a count and a list
/// of ranking component messages.
/// </summary>
public sealed class RES_RivalNPCRanking : RENVIVIA.IMessage {
	public const int nMsgID = 155555594;
	private bool bSubMessageFlag;
	public RES_RivalNPCRanking() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+= Serializer.GetIntLength(this.resultCode);
		// The 4 bytes for the rankingComponents count, which Save writes directly.
		ret_+=4;
		foreach(var vobj in this.rankingComponents) {
			ret_+= Serializer.GetMessageLength(vobj);
		}
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream,this.resultCode);
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.rankingComponents.Count));// ranking_components count 
		foreach(var vobj_1 in this.rankingComponents) {
			Serializer.SaveMessage(stream,vobj_1);
		}
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("RES_RivalNPCRanking.Load() - Invalid message identifier");
			}
		}
		// resultCode is read before the list, in the same order Save writes them.
		this.resultCode = Serializer.LoadInt(stream);
		// Clearing before the loop stops a reused instance from appending to components left over
		// from an earlier load.
		this.rankingComponents.Clear();
		var count_1 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());// ranking_components count 
		for( var i_1 = 0; i_1 < count_1; ++i_1 ) {
			var tempObj_1 = new XDRNPCRankingComponent();
 			Serializer.LoadMessage(stream, tempObj_1);
			this.rankingComponents.Add(tempObj_1);
		}
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public int resultCode;
	public List<XDRNPCRankingComponent> rankingComponents = new List<XDRNPCRankingComponent>();
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// The payload is one int, funcID, read and written through Serializer.
/// </summary>
public sealed class RES_FunctionOpen : RENVIVIA.IMessage {
	public const int nMsgID = 10741;
	private bool bSubMessageFlag;
	public RES_FunctionOpen() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+= Serializer.GetIntLength(this.funcID);
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream,this.funcID);
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("RES_FunctionOpen.Load() - Invalid message identifier");
			}
		}
		this.funcID = Serializer.LoadInt(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public int funcID;
};
} // namespace RENVIVIA
namespace RENVIVIA {

/// <summary>
/// Layout: the identifier unless this is a sub-message, the long nUserNo, then the short
/// nPlayLevel; swapping the order in any one method misaligns every field after it.
/// </summary>
public sealed class REQ_GetMapRewardInfo : RENVIVIA.IMessage {
	public const int nMsgID = 10751;
	private bool bSubMessageFlag;
	public REQ_GetMapRewardInfo() {
		bSubMessageFlag=false;
	}
	public override int GetID() {
		return nMsgID;
	}
	public override int GetLength() {
		var ret_=0;
		if (!bSubMessageFlag) {
			ret_+= Serializer.GetIntLength(nMsgID);
		}
		ret_+= Serializer.GetLongLength(this.nUserNo);
		// The short is sized through Serializer.GetShortLength, which matches the SaveShort call
		// below.
		ret_+= Serializer.GetShortLength(this.nPlayLevel);
		return ret_;
	}
	public override void Save(BinaryWriter stream) {
		if (!bSubMessageFlag) {
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream,this.nUserNo);
		Serializer.SaveShort(stream,this.nPlayLevel);
	}
	public override void Load(BinaryReader stream) {
		if (!bSubMessageFlag) {
			var id_ = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (id_ != nMsgID) {
				throw new RENVIVIAException("REQ_GetMapRewardInfo.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = Serializer.LoadLong(stream);
		// nPlayLevel is read after the long, matching Save, so the reader's position lines up with
		// the writer's.
		this.nPlayLevel = Serializer.LoadShort(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag) {
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag() {
		return bSubMessageFlag;
	}
	public long nUserNo;
	public short nPlayLevel;
};
} // namespace RENVIVIA
