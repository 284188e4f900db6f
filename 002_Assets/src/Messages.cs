/// <summary>
/// Defines binary network messages, each a sealed RENVIVIA.IMessage that keeps its data in public
/// fields and moves them to and from a stream. A sender fills the fields, calls GetLength for the
/// payload size, then calls Save, which writes a big-endian four-byte message ID and then the
/// fields in declaration order. A receiver calls Load, which checks that ID and reads the fields
/// back in the same order. A per-instance sub-message flag drops the ID from all three methods
/// together. Lists go out as a big-endian four-byte count followed by their entries.
/// </summary>
public sealed class REQ_V240_MinimonGatchaRoulette : RENVIVIA.IMessage
{
      /// <summary>
      /// Identifier that Save puts in front of the fields and that Load requires to find there;
      /// GetID hands the same value out. Each class in this file has its own value, so a reader can
      /// tell the messages apart by their first four bytes.
      /// </summary>
      public const int nMsgID = 208513146;

      /// <summary>
      /// When true, the ID header is neither counted, written nor expected, so the instance's bytes
      /// start straight at its first field. Writer and reader must use the same setting or every
      /// field is read four bytes off.
      /// </summary>
      private bool bSubMessageFlag;

      /// <summary>
      /// The fields have no tags on the wire, so their position is their identity: Save, Load and
      /// GetLength walk them in this order, and inserting, removing or reordering one means
      /// changing all three methods and the peer's copy of this class.
      /// </summary>
      public int payType;
      public uint rubyPrice;
      public uint coinPrice;
      public bool rubyDoubleChance;
      public bool coinDoubleChance;

      /// <summary>
      /// A new instance starts as a top-level message, so by default it writes and expects the ID
      /// header.
      /// </summary>
      public REQ_V240_MinimonGatchaRoulette()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      /// <summary>
      /// Adds up the size of each part in the same order Save writes them, so the result only
      /// matches the written bytes while the two methods list the same fields.
      /// </summary>
      public override int GetLength()
      {
            int nLength = 0;

                        // The ID is counted only for a top-level message, mirroring the same check
                        // in Save and Load.
                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(payType); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(rubyPrice); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(coinPrice); 

                        nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(rubyDoubleChance); 

                        nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(coinDoubleChance); 
                  return nLength; 
      }

      /// <summary>
      /// Writes the header and then each field in turn. It writes no overall length, so the
      /// receiver must know the message type, or read the ID, to know how many bytes follow.
      /// </summary>
      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        // HostToNetworkOrder turns the ID into big-endian before BinaryWriter
                        // writes its four bytes; on a little-endian host the ID 10530 (0x00002922)
                        // comes out as 00 29 22 reversed to 00 00 29 22.
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        RENVIVIA.Translator.Serializer.SaveInt(stream, payType); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, rubyPrice); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, coinPrice); 

                        RENVIVIA.Translator.Serializer.SaveBoolean(stream, rubyDoubleChance); 

                        RENVIVIA.Translator.Serializer.SaveBoolean(stream, coinDoubleChance); 
      }

      /// <summary>
      /// Reads into this instance in the order Save wrote. It overwrites each field, so a reused
      /// instance does not keep values from an earlier message.
      /// </summary>
      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              // NetworkToHostOrder undoes the big-endian conversion Save applied,
                              // giving back the plain ID before the comparison.
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              // The check runs before any field is read, so on a mismatch the
                              // exception leaves every field as it was.
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("REQ_V240_MinimonGatchaRoulette.Load() - Invalid message identifier");
                              }
                        }

                        // Each Load call must match the Save call in the same position, both in
                        // order and in type, or the later fields are read from the wrong bytes.
                        payType = RENVIVIA.Translator.Serializer.LoadInt(stream); 

                        rubyPrice = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        coinPrice = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        rubyDoubleChance = RENVIVIA.Translator.Serializer.LoadBoolean(stream); 

                        coinDoubleChance = RENVIVIA.Translator.Serializer.LoadBoolean(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            // Changes how GetLength, Save and Load treat the ID header. Set it before any of them
            // is called, and set it the same way on both ends.
            this.bSubMessageFlag = bSubMessageFlag;
      }

      /// <summary>
      /// Lets code outside the class check whether the ID header will be left out.
      /// </summary>
      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Reply counterpart of the request above. Besides scalar fields it carries a variable-length list,
/// so its size depends on the list's contents at the time GetLength or Save runs.
/// </summary>
public sealed class RES_V240_MinimonGatchaRoulette : RENVIVIA.IMessage
{
      public const int nMsgID = 43132858;

      private bool bSubMessageFlag;

      public int resultCode;
      /// <summary>
      /// Created empty by the initializer so that GetLength, Save and Load can use it at once. If
      /// it is set to null, the foreach loops in GetLength and Save throw a NullReferenceException.
      /// </summary>
      public System.Collections.Generic.List<int> minimonIdList = new System.Collections.Generic.List<int>();
      public uint currentRuby;
      public uint currentCoin;
      public uint remainRubyDoubleChance;
      public uint remainCoinDoubleChance;

      public RES_V240_MinimonGatchaRoulette()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      /// <summary>
      /// The total changes with minimonIdList.Count, so call it after the list is filled. A value
      /// taken earlier does not describe the bytes Save will write.
      /// </summary>
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(resultCode); 

            // Matches the count that Save writes with BinaryWriter.Write(int), which is always
            // four bytes, no matter which serializer helper encodes the entries.
            nLength += 4;  // Container size
            // Each entry adds its own encoded size. With three IDs the list takes 4 bytes for the
            // count plus three times GetIntLength; with an empty list it takes only the 4 bytes
            // for the count.
            foreach(var it in minimonIdList)
            {
            
                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(it);
            }

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(currentRuby); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(currentCoin); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(remainRubyDoubleChance); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(remainCoinDoubleChance); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        RENVIVIA.Translator.Serializer.SaveInt(stream, resultCode); 

            // The count goes straight through BinaryWriter in big-endian rather than through the
            // serializer. An empty list writes a count of zero and no entries.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(minimonIdList.Count));
            // Entries are written in list order, and Load appends them in the order it reads them,
            // so the receiver's list has the same order.
            foreach(var it in minimonIdList)
            {
            
                        RENVIVIA.Translator.Serializer.SaveInt(stream, it);
            }

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, currentRuby); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, currentCoin); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, remainRubyDoubleChance); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, remainCoinDoubleChance); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("RES_V240_MinimonGatchaRoulette.Load() - Invalid message identifier");
                              }
                        }

                        resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream); 

                  // Emptied first so that loading into a reused instance replaces the old entries
                  // rather than adding to them.
                  minimonIdList.Clear();
                  // Read with the same big-endian conversion Save used for the count. A count of
                  // zero or a negative count skips the loop and leaves the list empty.
                  int minimonIdListLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                  for( int i = 0; i < minimonIdListLength; ++i )
                  {
                        int inst = RENVIVIA.Translator.Serializer.LoadInt(stream);

                        minimonIdList.Add(inst);
                  }

                        // These fields come after the list, so where they start in the stream
                        // depends on how many entries were read.
                        currentRuby = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        currentCoin = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        remainRubyDoubleChance = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        remainCoinDoubleChance = RENVIVIA.Translator.Serializer.LoadUInt(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

// NPC가 플레이어의 스코어를 추월했고, 해당 정보에 오르지 않아 메세지 박스를 보여주기 위한 노티.
public sealed class RES_NPCOvertakeNotify : RENVIVIA.IMessage
{
      /// <summary>
      /// Carries three unsigned values and no list, so its size does not depend on its contents:
      /// the ID header (when present) plus three GetUIntLength results.
      /// </summary>
      public const int nMsgID = 239090538;

      private bool bSubMessageFlag;

      public uint npcId;
      public uint rewardType;
      public uint rewardAmount;

      public RES_NPCOvertakeNotify()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        // The three unsigned fields are counted in the order npcId, rewardType,
                        // rewardAmount, the same order Save and Load use.
                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(npcId); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(rewardType); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(rewardAmount); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        // Written unsigned through the serializer, while the ID header above goes
                        // through BinaryWriter directly.
                        RENVIVIA.Translator.Serializer.SaveUInt(stream, npcId); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, rewardType); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, rewardAmount); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("RES_NPCOvertakeNotify.Load() - Invalid message identifier");
                              }
                        }

                        // If the stream ends before all three values are read, the fields read so
                        // far stay loaded and the rest keep their old values.
                        npcId = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        rewardType = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        rewardAmount = RENVIVIA.Translator.Serializer.LoadUInt(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Same fields as the V240 request, but with mailSeq placed second. That moves every later field,
/// so the two layouts cannot be read with each other's class; the different nMsgID makes Load
/// reject the wrong one instead of misreading it.
/// </summary>
public sealed class REQ_V250_MinimonGatchaRoulette : RENVIVIA.IMessage
{
      public const int nMsgID = 38013834;

      private bool bSubMessageFlag;

      public int payType;
      /// <summary>
      /// A 64-bit value placed between payType and rubyPrice. GetLength, Save and Load all handle
      /// it at that position.
      /// </summary>
      public long mailSeq;
      public uint rubyPrice;
      public uint coinPrice;
      public bool rubyDoubleChance;
      public bool coinDoubleChance;

      public REQ_V250_MinimonGatchaRoulette()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(payType); 

                        // Counted right after payType, matching where Save writes it. The offsets
                        // of rubyPrice and the fields after it depend on this.
                        nLength += RENVIVIA.Translator.Serializer.GetLongLength(mailSeq);

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(rubyPrice); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(coinPrice); 

                        nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(rubyDoubleChance); 

                        nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(coinDoubleChance); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        RENVIVIA.Translator.Serializer.SaveInt(stream, payType); 

                        // Written through the serializer's long helper, after payType and before
                        // the two prices.
                        RENVIVIA.Translator.Serializer.SaveLong(stream, mailSeq);

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, rubyPrice); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, coinPrice); 

                        RENVIVIA.Translator.Serializer.SaveBoolean(stream, rubyDoubleChance); 

                        RENVIVIA.Translator.Serializer.SaveBoolean(stream, coinDoubleChance); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("REQ_V250_MinimonGatchaRoulette.Load() - Invalid message identifier");
                              }
                        }

                        payType = RENVIVIA.Translator.Serializer.LoadInt(stream); 

                        // Read back at the same position Save wrote it, before the two prices.
                        mailSeq = RENVIVIA.Translator.Serializer.LoadLong(stream);

                        rubyPrice = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        coinPrice = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        rubyDoubleChance = RENVIVIA.Translator.Serializer.LoadBoolean(stream); 

                        coinDoubleChance = RENVIVIA.Translator.Serializer.LoadBoolean(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Reply counterpart of the V250 request. It follows the V240 reply field for field and adds
/// usedCouponType as the last field, so everything before it lines up with the V240 layout.
/// </summary>
public sealed class RES_V250_MinimonGatchaRoulette : RENVIVIA.IMessage
{
      public const int nMsgID = 139804202;

      private bool bSubMessageFlag;

      public int resultCode;
      public System.Collections.Generic.List<int> minimonIdList = new System.Collections.Generic.List<int>();
      public uint currentRuby;
      public uint currentCoin;
      public uint remainRubyDoubleChance;
      public uint remainCoinDoubleChance;
      /// <summary>
      /// Trailing int. It is written, counted and read after the two remaining-chance values.
      /// </summary>
      public int usedCouponType;

      public RES_V250_MinimonGatchaRoulette()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(resultCode); 

            // Four bytes for the entry count that Save writes directly with BinaryWriter.
            nLength += 4;  // Container size
            foreach(var it in minimonIdList)
            {
            
                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(it);
            }

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(currentRuby); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(currentCoin); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(remainRubyDoubleChance); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(remainCoinDoubleChance); 

                        // Counted last because Save writes it after every other field.
                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(usedCouponType); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        RENVIVIA.Translator.Serializer.SaveInt(stream, resultCode); 

            // Count first, in big-endian, so that Load knows how many entries to read before it
            // reaches currentRuby.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(minimonIdList.Count));
            foreach(var it in minimonIdList)
            {
            
                        RENVIVIA.Translator.Serializer.SaveInt(stream, it);
            }

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, currentRuby); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, currentCoin); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, remainRubyDoubleChance); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, remainCoinDoubleChance); 

                        // Written last. A peer that stops reading after remainCoinDoubleChance
                        // would leave these bytes unread.
                        RENVIVIA.Translator.Serializer.SaveInt(stream, usedCouponType); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("RES_V250_MinimonGatchaRoulette.Load() - Invalid message identifier");
                              }
                        }

                        resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream); 

                  // Cleared so that a reused instance ends with exactly the entries in this
                  // message.
                  minimonIdList.Clear();
                  // A count of zero or less skips the loop, and the fields that follow are then
                  // read right after the count.
                  int minimonIdListLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                  for( int i = 0; i < minimonIdListLength; ++i )
                  {
                        int inst = RENVIVIA.Translator.Serializer.LoadInt(stream);

                        minimonIdList.Add(inst);
                  }

                        currentRuby = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        currentCoin = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        remainRubyDoubleChance = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        remainCoinDoubleChance = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        // Read after every other field, matching the position Save gives it.
                        usedCouponType = RENVIVIA.Translator.Serializer.LoadInt(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Two unsigned fields with a fixed size: the optional ID header plus two GetUIntLength results.
/// </summary>
public sealed class REQ_V250_UseItem : RENVIVIA.IMessage
{
      public const int nMsgID = 8009946;

      private bool bSubMessageFlag;

      public uint itemId; // 플레이어가 정보 섹션에서 선택한 상자의 인덱스
      public uint count; // 사용하는 개수

      public REQ_V250_UseItem()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        // Counted in the same order Save writes the two fields, itemId first.
                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(itemId); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(count); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        // Written item first and count second; Load reads them back in that order.
                        RENVIVIA.Translator.Serializer.SaveUInt(stream, itemId); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, count); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("REQ_V250_UseItem.Load() - Invalid message identifier");
                              }
                        }

                        // Read as unsigned, matching SaveUInt on the writing side.
                        itemId = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        count = RENVIVIA.Translator.Serializer.LoadUInt(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Reply carrying two ints and one nested message whose size and bytes come from the serializer's
/// message helpers. Its total length therefore depends on the nested value's contents.
/// </summary>
public sealed class RES_V250_UseItem : RENVIVIA.IMessage
{
      public const int nMsgID = 230501018;

      private bool bSubMessageFlag;

      public int resultCode;
      public int usedItemId; // 플레이어가 정보 섹션에서 선택하고, 사용한 아이템 ID
      /// <summary>
      /// The initializer gives Load an object to fill, because Load passes this field to the
      /// serializer instead of creating a new one.
      /// </summary>
      public RENVIVIAFixedReward boxOpenReward = new RENVIVIAFixedReward(); // 상자에서 획득한 보상의 리워드(민몬 포함)

      public RES_V250_UseItem()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        // resultCode and usedItemId are both counted as ints here, while the
                        // matching request sends its item ID unsigned.
                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(resultCode); 

                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(usedItemId); 

                        // The nested value's size is taken from GetMessageLength, so any change to
                        // its contents changes this total.
                        nLength += RENVIVIA.Translator.Serializer.GetMessageLength(boxOpenReward); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        RENVIVIA.Translator.Serializer.SaveInt(stream, resultCode); 

                        RENVIVIA.Translator.Serializer.SaveInt(stream, usedItemId); 

                        // The nested value is written last, after the two ints.
                        RENVIVIA.Translator.Serializer.SaveMessage(stream, boxOpenReward); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("RES_V250_UseItem.Load() - Invalid message identifier");
                              }
                        }

                        resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream); 

                        // Read signed, while the matching request's itemId travels as an unsigned
                        // value.
                        usedItemId = RENVIVIA.Translator.Serializer.LoadInt(stream); 

                        // The field is passed by reference value, so after this call boxOpenReward
                        // still points to the same object it held before Load. A reference taken
                        // earlier sees the loaded values.
                        RENVIVIA.Translator.Serializer.LoadMessage(stream, boxOpenReward); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

// 특가패키지
public sealed class REQ_ShopPackages : RENVIVIA.IMessage
{
      /// <summary>
      /// Request holding only userNo. With the ID header its length is the header plus
      /// GetLongLength. Its ID is 10530, one below the response class that follows.
      /// </summary>
      public const int nMsgID = 10530;

      private bool bSubMessageFlag;

      /// <summary>
      /// The only field, so it is the whole payload when the sub-message flag is set.
      /// </summary>
      public long userNo;

      public REQ_ShopPackages()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        // The 64-bit user number is the single field counted after the optional
                        // header.
                        nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        // Written with the serializer's long helper, as every 64-bit field in
                        // these messages is.
                        RENVIVIA.Translator.Serializer.SaveLong(stream, userNo);
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("REQ_ShopPackages.Load() - Invalid message identifier");
                              }
                        }

                        // Read back with LoadLong, matching SaveLong on the writing side.
                        userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Reply of four bools in a fixed order. Its size is the optional header plus four GetBooleanLength
/// results, whatever their values.
/// </summary>
public sealed class RES_ShopPackages : RENVIVIA.IMessage
{
      public const int nMsgID = 10531;

      private bool bSubMessageFlag;

      public bool isPayment;
      public bool isGetToday;
      public bool isReceive;
      public bool canReceive;

      public RES_ShopPackages()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        // The four flags are counted in the order isPayment, isGetToday,
                        // isReceive, canReceive, the same order Save and Load use.
                        nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isPayment); 

                        nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isGetToday); 

                        nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isReceive); 

                        nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(canReceive); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        // Each flag is written through SaveBoolean, so how many bytes a flag takes
                        // is decided by the serializer.
                        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isPayment); 

                        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isGetToday); 

                        RENVIVIA.Translator.Serializer.SaveBoolean(stream, isReceive); 

                        RENVIVIA.Translator.Serializer.SaveBoolean(stream, canReceive); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("RES_ShopPackages.Load() - Invalid message identifier");
                              }
                        }

                        // Read in the order Save wrote them. Swapping two of these lines would
                        // silently swap the flags' values.
                        isPayment = RENVIVIA.Translator.Serializer.LoadBoolean(stream); 

                        isGetToday = RENVIVIA.Translator.Serializer.LoadBoolean(stream); 

                        isReceive = RENVIVIA.Translator.Serializer.LoadBoolean(stream); 

                        canReceive = RENVIVIA.Translator.Serializer.LoadBoolean(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

// 루비 상점
public sealed class REQ_GetRubyGoodsList : RENVIVIA.IMessage
{
      /// <summary>
      /// Request holding only userNo, laid out the same way as REQ_ShopPackages. Only its nMsgID
      /// tells the two apart on the wire.
      /// </summary>
      public const int nMsgID = 96050698;

      private bool bSubMessageFlag;

      public long userNo;

      public REQ_GetRubyGoodsList()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        // The whole payload after the optional header is this one 64-bit value.
                        nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        // Written with the serializer's long helper after the optional header.
                        RENVIVIA.Translator.Serializer.SaveLong(stream, userNo);
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("REQ_GetRubyGoodsList.Load() - Invalid message identifier");
                              }
                        }

                        // Read back with LoadLong, matching SaveLong on the writing side.
                        userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Reply made only of a list of nested messages. Its size is the optional header, four bytes for
/// the count, and the serialized size of each entry.
/// </summary>
public sealed class RES_GetRubyGoodsList : RENVIVIA.IMessage
{
      public const int nMsgID = 172534858;

      private bool bSubMessageFlag;

      /// <summary>
      /// Created empty so that GetLength, Save and Load can use it at once. Each entry is written
      /// and read through the serializer's message helpers.
      /// </summary>
      public System.Collections.Generic.List<RUBYGOODS> lstGoods = new System.Collections.Generic.List<RUBYGOODS>();

      public RES_GetRubyGoodsList()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


            // The four bytes here match the count that Save writes with BinaryWriter.Write(int).
            nLength += 4;  // Container size
            // Each entry may have a different size, so the total is built entry by entry. Two
            // entries of sizes a and b give 4 + a + b, plus the header when the message is not a
            // sub-message.
            foreach(var it in lstGoods)
            {
            
                        nLength += RENVIVIA.Translator.Serializer.GetMessageLength(it);
            }
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                  // The count is written before any entry so that Load can size its loop. An empty
                  // list sends only the count, zero.
                  stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstGoods.Count));
                  foreach(var it in lstGoods)
                  {
                  
                        // Each entry is written through SaveMessage in list order.
                        RENVIVIA.Translator.Serializer.SaveMessage(stream, it);
                  }
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("RES_GetRubyGoodsList.Load() - Invalid message identifier");
                              }
                        }

                  // Cleared so that a reused instance holds only the entries from this stream.
                  lstGoods.Clear();
                  // A count of zero or a negative count reads no entries.
                  int lstGoodsLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                  for( int i = 0; i < lstGoodsLength; ++i )
                  {
                        // A fresh object for each entry; reusing one object would leave every slot
                        // in the list pointing to the last entry read.
                        RUBYGOODS inst = new RUBYGOODS();
                        // Fills the new entry from the stream; it is added to the list only after
                        // this call returns.
                        RENVIVIA.Translator.Serializer.LoadMessage(stream, inst);

                        lstGoods.Add(inst);
                  }
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Request made of a 64-bit userNo followed by an unsigned nGoodsNo, in that order in all three
/// methods.
/// </summary>
public sealed class REQ_BuyRubyGoodsInShop : RENVIVIA.IMessage
{
      public const int nMsgID = 212181274;

      private bool bSubMessageFlag;

      public long userNo;
      /// <summary>
      /// Comes after userNo on the wire, so it starts eight bytes or more into the payload,
      /// depending on what GetLongLength reports.
      /// </summary>
      public uint nGoodsNo;

      public REQ_BuyRubyGoodsInShop()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        // userNo is counted first, matching its place in Save and Load.
                        nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(nGoodsNo); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        // Written in the same order GetLength counts them: userNo, then nGoodsNo.
                        RENVIVIA.Translator.Serializer.SaveLong(stream, userNo);

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, nGoodsNo); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("REQ_BuyRubyGoodsInShop.Load() - Invalid message identifier");
                              }
                        }

                        // Read in the order Save wrote them, the long before the unsigned int.
                        userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);

                        nGoodsNo = RENVIVIA.Translator.Serializer.LoadUInt(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}

/// <summary>
/// Reply made of a signed nErrCode followed by three unsigned values, with a fixed size: the
/// optional header plus four four-field results from the serializer.
/// </summary>
public sealed class RES_BuyRubyGoodsInShop : RENVIVIA.IMessage
{
      public const int nMsgID = 55779978;

      private bool bSubMessageFlag;

      /// <summary>
      /// The only signed field here; it goes through the int helpers while the three after it use
      /// the unsigned ones.
      /// </summary>
      public int nErrCode;
      public uint nRuby;
      public uint nItemCount;
      public uint nBuyItemCount;

      public RES_BuyRubyGoodsInShop()
      {
            bSubMessageFlag = false;
      }

      public override int GetID()
      {
            return nMsgID; 
      }
       
      public override int GetLength()
      {
            int nLength = 0;

                        if (bSubMessageFlag == false)
                        {
                              nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
                        }


                        // Counted as an int while the three fields after it are counted as
                        // unsigned; each pairs with the helper Save uses for it.
                        nLength += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(nRuby); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(nItemCount); 

                        nLength += RENVIVIA.Translator.Serializer.GetUIntLength(nBuyItemCount); 
                  return nLength; 
      }

      public override void Save( System.IO.BinaryWriter stream )
      {
                  if(bSubMessageFlag == false)
                  {
                        stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
                  }
                        // nErrCode leads the payload, so a reader gets it before the three
                        // unsigned values.
                        RENVIVIA.Translator.Serializer.SaveInt(stream, nErrCode); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, nRuby); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, nItemCount); 

                        RENVIVIA.Translator.Serializer.SaveUInt(stream, nBuyItemCount); 
      }

      public override void Load( System.IO.BinaryReader stream )
      {
                        if (bSubMessageFlag == false)
                        {
                              int nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                              if( nMessageID != nMsgID )
                              {
                                    throw new RENVIVIA.RENVIVIAException("RES_BuyRubyGoodsInShop.Load() - Invalid message identifier");
                              }
                        }

                        // Read first, matching its place in Save. The three unsigned values follow
                        // in declaration order.
                        nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream); 

                        nRuby = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        nItemCount = RENVIVIA.Translator.Serializer.LoadUInt(stream); 

                        // The last field. Nothing follows it in this message's bytes.
                        nBuyItemCount = RENVIVIA.Translator.Serializer.LoadUInt(stream); 
      }

// Sub Message Method
      public override void SetSubMessageFlag(bool bSubMessageFlag)
      {
            this.bSubMessageFlag = bSubMessageFlag;
      }

      public override bool GetSubMessageFlag()
      {
            return this.bSubMessageFlag;
      }
}
