/*
 * Keeps one TCP connection to a message server on a background thread that connects, reads framed
 * replies and passes them to callbacks the caller registered. Connect stores the address and
 * callbacks and starts commThread, which opens the socket (IPv6 first, IPv4 only if that socket
 * can't be made), waits up to 30 seconds, then polls while connected, reading a 4-byte header and
 * routing each body by command. Requests build a body and go through SendMsg, which holds mtSend
 * while it writes one whole frame; most also set the reply deadline in tmResponseTimeOut.
 * Disconnect, guarded by mtClose, reports cbConnect(false) once and closes the socket; it runs
 * whenever the read loop ends or a send fails.
 */
using LitJson;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class MSNetwork
{
    #region Constants
	const int CMD_REQ_URL		= 1;
	const int CMD_REQ_CHARGE	= 2;		//웹에서 처리하고 있음... 앱에서는 소용없고....
	const int CMD_REQ_EURL		= 5;
	/// <summary>
	/// ReqURL sends this code; a reply with it is loaded as encrypted, one with CMD_REQ_URL as not.
	/// </summary>
	const int CMD_REQ_FURL		= 6;

	const int CMD_REQ_TALKALL	= 7;
	const int CMD_ECHO			= 0x7FFFFFFF;
	
	const int CMD_REQ_ENTERCHATROOM	= 40;
	const int CMD_REQ_UPDATEDATA	= 48;
	const int CMD_REQ_DATA			= 49;
	const int CMD_TALKTO		= 50;
	const int CMD_TALK			= 56;
	const int CMD_DISCON_URL    = 57;
    const int CMD_REQ_NOOP      = 126;
	const int CMD_NOOP			= 127;

	/// <summary>
	/// ORed into the command byte of outgoing requests: CMD_REQ_FURL | ENCRYPTED is 6 | 128 = 134.
	/// </summary>
	const int ENCRYPTED			= 128;

	const int TYPE_NOTIFY_CHAMPION = 20;				//챔피언 공지?
	public const int TYPE_NOTIFY = 21;						//공격받았다는 통보?
	/// <summary>
	/// When the first int of a CMD_TALKTO body equals this, commThread reads two more ints and
	/// builds a maintenance notice.
	/// </summary>
	const int NTF_SERVERDOWN	= 0x00099999;

	const int MSBN_CBM			= 10;
    /// <summary>
    /// Static, so shared by every MSNetwork; EnterRoom sends nGameID (MSBN_CBM, 10, until changed)
    /// and OnEnterRoom overwrites both.
    /// </summary>
    public static int nRoomID = 0;
    public static int nGameID = MSBN_CBM;
	public const int GAME_TYPE	= 4;		//클라이언트는 폴더변경과 로컬저장데이터의 연결들에 대한 설정으로서 4로 여전히 남겨놓고 있음.서버단과는 관계됨.
	
	/// <summary>
	/// Turned into deadlines in DateTime ticks of 100 ns, so 10 seconds is 100,000,000 ticks.
	/// </summary>
	const int TimeOutSecond = 10;					    //10초내에 답이 없으면 타입아웃처리함
	const int EchoIntervalSecond = 5;				    //5초마다 한번씩 보내기

	/// <summary>
	/// The read loop sleeps this long when no bytes are waiting, polling about 60 times a second
	/// instead of blocking in Receive.
	/// </summary>
	const int ThreadSleepMili = 16;						//쓰레드대기시간
	#endregion

	#region Members
	//----------------------------------------------------------------
	Socket sock;
	//----------------------------------------------------------------
	string defDefaultPath = "CardSam/";
	/// <summary>
	/// Empty until Connect fills it; _ReqURL and ReqDisConURL put it before every path, so a
	/// request made before Connect has no prefix.
	/// </summary>
	string strDefaultPath = string.Empty;
	//----------------------------------------------------------------
	string conAddress = string.Empty;
	int conPort;
	/// <summary>
	/// mtPoll guards the two deadline fields, mtClose serialises Disconnect, and mtSend keeps
	/// frames from different threads from interleaving on the socket.
	/// </summary>
	CriticalSection mtPoll = new CriticalSection();
	CriticalSection mtClose = new CriticalSection();
	CriticalSection mtSend = new CriticalSection();
	/// <summary>
	/// Absolute DateTime ticks; 0 in tmResponseTimeOut means no reply is awaited.
	/// </summary>
	public long tmResponseTimeOut;
	public long tmNextEchoTime;
	Thread worker;
	OnNetwork_Connected cbConnect;
	OnNetwork_AckURL cbURL;
	OnNetwork_Notification cbNotification;
	OnNetwork_AckTalkAll cbTalkAll;
	OnNetwork_EnterRoom cbEnterRoom;
	//----------------------------------------------------------------
	ManualResetEvent jobConnect = null;

	//----------------------------------------------------------------
	#endregion

	public delegate void OnNetwork_Connected(bool bConnected);
	public delegate void OnNetwork_AckURL(TextFile src);
	public delegate void OnNetwork_Notification(string strMessage);
	public delegate void OnNetwork_AckTalkAll(int nMember, string strReceived);
	public delegate void OnNetwork_EnterRoom(int RoomID);
	#region Constructor and desturctors
	public MSNetwork()
    {
	}
	
	~MSNetwork()
    {
        Disconnect();
	}
	#endregion

	#region Connection
	/// <summary>
	/// Returns true once the worker starts; whether the link came up is reported later through
	/// cbConnect on the worker thread.
	/// </summary>
	public bool Connect(string strAddress, int nPort, OnNetwork_Connected cbConnect, OnNetwork_Notification cbNotification)
    {
        if(IsConnected())
        {
            Disconnect();
        }

        // Clears any reply deadline and schedules the next echo five seconds ahead.
        SetResponseTimeOut(false);
        
        this.cbConnect = cbConnect;
        this.cbNotification = cbNotification;
        
        conAddress = strAddress;
		conPort = nPort;

		worker = new Thread(commThread);
		worker.Start(this);

        if (def.isKakaoApp())
        {
            defDefaultPath = "CBM_FK/";
        }

        // With the base "CardSam/" and "en" from Locale.getLanguage(), the prefix becomes
        // "CardSam/en/".
        strDefaultPath = defDefaultPath + Locale.getLanguage() + "/";

        MyDebug.Log("[DEBUG] MSNetwork >>> strDefaultPath:"+strDefaultPath);
		return true;
	}
    
    /// <summary>
    /// Runs on a pool thread when BeginConnect finishes; it wakes the waiting Connect() and ends
    /// the connect, swallowing errors, so a failed attempt shows only as psock.Connected being
    /// false.
    /// </summary>
    private void ConnectCallback(IAsyncResult ar)
    {
		try
		{
			jobConnect.Set();
			Socket socket = (Socket)ar.AsyncState;
			socket.EndConnect(ar);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns false and leaves socket untouched when the constructor throws, as where IPv6 sockets
	/// are unsupported.
	/// </summary>
	private bool CreateSocket(bool ipv6, ref Socket socket)
    {
		try
        {
            socket = new Socket(ipv6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		}
        catch
        {
			return false;
		}
		return true;
	}

	bool Connect()
    {
        Socket psock = null;

        // IPv4 is tried only when the IPv6 socket can't be created, not when connecting over it
        // later fails.
        if (!CreateSocket(true, ref psock) && !CreateSocket(false, ref psock)) 
        {
			return false;
		}

		jobConnect = new ManualResetEvent(false);
		psock.BeginConnect(conAddress, conPort, new AsyncCallback(ConnectCallback), psock);
		
		// Waits at most 30,000 ms for ConnectCallback; on timeout the socket is closed and the
		// attempt fails.
		if (jobConnect.WaitOne(30000))
        {
            jobConnect.Close();
			// change socket to blocking mode
			psock.Blocking = true;

			// set some minimal socket params
			psock.ReceiveTimeout = 10000;
			// Leaves Nagle's algorithm on, so the small writes SendMsg makes piece by piece may be
			// joined into fewer packets.
			psock.NoDelay = false;

			if (psock.Connected)
			{
				// Only now does sock get the socket, so IsConnected stays false for the whole
				// attempt.
				sock = psock;
                SetNextEchoTime();

				if (cbConnect != null)
					cbConnect(true);

				return true;
			}
			psock.Close();
		}
        else
        {
            jobConnect.Close();            
           
            psock.Close();
		}
		
		// Clearing cbConnect after reporting failure makes a later Disconnect return at once
		// instead of reporting false again.
		if (cbConnect != null) 
        {
			cbConnect(false);
			cbConnect = null;
		}

		return false;
	}
	
	public bool IsConnected()
	{
		return (sock != null) && sock.Connected;
	}
	
	/// <summary>
	/// cbConnect doubles as the mark of an open connection: when it is null Disconnect releases the
	/// lock and returns, otherwise it reports false first, then shuts down and closes the socket.
	/// </summary>
	public void Disconnect()
	{
		// 다른 쓰레드에서 접근시 통신간 오류 발생할 수 있으므로 점유설정함.
		mtClose.Enter();
		
		//worker이 종료시에도 커넥트 구조체는 끊어지는거다...
		if (cbConnect != null)
        {
			cbConnect(false);
			cbConnect = null;
		}
        else
        {
			mtClose.Leave();
			return;
		}
		
		try
		{
			if (IsConnected())
			{
				//----------------------------------------
				// disable lingering socket
				//
				// to avoid a TIME_WAIT state, we must set linger time at 0
				sock.Blocking = false;
				sock.LingerState = new LingerOption(false, 0);

                // Errors here are ignored so the close below still runs.
                sock.Shutdown(SocketShutdown.Both);
                sock.Disconnect(false);
				//----------------------------------------
			}
		}
        catch
        {
		}
		
		try
		{
			if (sock != null) 
			{
				sock.Close();
				// A null sock makes IsConnected false, which ends the read loop in commThread.
				sock = null;
			}
        } catch 
        {

		}
		
		// 방금전의 점유로직을 복구해준다.
		mtClose.Leave();
	}
	
	/// <summary>
	/// 서버로부터의 접속시도 과정을 보장받기 위한 쓰레드 코드 수정.
	/// </summary>
	void commThread(object net)
    {
		// 서버로의 연결완료까지는 기다림...
		if(!Connect()) 
		{
			worker = null;
			return;
		}
		
		try
        {
			// 접속해있는 동안 계속함
            while (IsConnected())
            {
				// Available is polled instead of blocking in ReadByte, so the loop notices
				// IsConnected turning false between frames.
				if (sock.Available == 0)
				{
					Thread.Sleep(ThreadSleepMili);
				}
				else
				{
					// Header: 1-byte command, 1-byte key never used afterwards, and a 2-byte
					// unsigned body size in machine byte order.
					MSACK ack;
					ack.command = ReadByte();
					ack.cKey = ReadByte();
					ack.dwSize = ReadUShort();

                    MyDebug.Log(">>>>>>>>>>>>rh.command:" + ack.command);

                    // Each branch must read its whole body or the next header starts inside it;
                    // CMD_TALK bodies carry 8 bytes more than dwSize (see OnTalk), CMD_TALKTO
                    // bodies 12 more.
                    switch (ack.command)
                    {
                        case CMD_ECHO:
                            SetResponseTimeOut(false);
                            break;

                        case CMD_REQ_FURL:
                        case CMD_REQ_URL:
                            SetResponseTimeOut(false);
                            OnReqURL(ack.dwSize, ack.command == CMD_REQ_FURL);
                            break;

                        case CMD_REQ_TALKALL:
                            OnTalkAll(ack.dwSize);
                            break;

                        case CMD_TALK:
                            OnTalk(ack.dwSize);
                            break;

                        case CMD_TALKTO:
                            if(ReadInt() == NTF_SERVERDOWN)
                            {
                                // Integer division by 60, so 150 becomes 2; the two results fill
                                // the slots of the SERVER_WILL_MAINTENANCE text.
                                int deltaM = ReadInt() / 60;
                                int totalM = ReadInt() / 60;

                                if (cbNotification != null)
                                    cbNotification(string.Format(def.getString(defText.Type.SERVER_WILL_MAINTENANCE), deltaM, totalM));
                            }
                            else
                            	skipData(8 + ack.dwSize);
                            break;

                        default:
                            // Bodies of commands not handled above are discarded so the stream
                            // stays aligned.
                            if (ack.dwSize > 0)
                                skipData(ack.dwSize);
                            break;
                    }
				}
            }
        }
		catch
		{
		}
		finally
		{
			// Any read error, including the SocketException thrown when the peer closes, ends the
			// loop, and this always closes the connection.
			Disconnect();
            worker = null;
		}
	}
	
	#endregion

    #region Communication
    /// <summary>
    /// Frame: command byte, zero key byte, a 12-byte block, 16-bit size, then the body, so 16
    /// header bytes; mtSend is held across all writes and any send error disconnects.
    /// </summary>
    void SendMsg(MSMSG msg)
    {
		try
		{
			mtSend.Enter();

			//----------------------------------------
			//cCommand
			SendByte(msg.cCommand);
			//cKey
			SendByte(0);

			// The 6 UTF-8 bytes of the text fill the start of a zeroed 12-byte buffer, and all 12
			// bytes go through def.encryptBuffer.
			byte[] k = new byte[12];
			byte[] s = Encoding.UTF8.GetBytes("iMS3_1");
			Buffer.BlockCopy(s, 0, k, 0, s.Length);
			def.encryptBuffer(k, 0, k.Length);

			sock.Send(k);
			//dwLength
			SendShort(msg.nSize);
			//----------------------------------------
			if (msg.nSize > 0 && msg.data != null)
				sock.Send(msg.data);
		}
		catch
		{
			Disconnect();
		}
		finally
		{
			mtSend.Leave();
		}
    }

    private struct MSMSG
    {
        public MSMSG(byte cmd, byte[] attached)
        {
            cCommand = cmd;
            if (attached != null)
            {
                // The length is cut to 16 bits: a 40,000-byte body gives nSize -25,536, whose two
                // bytes equal unsigned 40,000.
                nSize = (short)attached.Length;
                data = attached;
            }
            else
            {
                nSize = 0;
                data = null;
            }
        }
        public byte cCommand;
        public short nSize;
        public byte[] data;
    }

    struct MSACK
    {
        public int command;
        public int cKey;
        public int dwSize;
    }

	/// <summary>
	/// One byte per Receive call; a 0-byte read means the peer closed and throws; len of 0 or less
	/// reads nothing.
	/// </summary>
	void skipData(int len)
    {
		byte[] buf = new byte[1];
		while(len > 0)
		{
			int read = sock.Receive(buf);
			if(read <= 0)
				throw new SocketException((int)SocketError.ConnectionReset);
			len -= read;
		}
	}

    #endregion

    #region SetReqURL

    public void SetReqURL_CB(OnNetwork_AckURL cb)
    {
        cbURL = cb;
    }

    /// <summary>
    /// Without a callback the reply would only be skipped, so nothing is sent; after sending, a
    /// 10-second reply deadline is set.
    /// </summary>
    public void ReqURL(string path)
    {
        if (cbURL == null)
        {
            MyDebug.Log("ERROR: OnNetwork_AckURL - callback function is null.");
            return;
        }
        _ReqURL(path);
        SetResponseTimeOut();
    }

    /// <summary>
    /// Prefixes, UTF-8 encodes and encrypts the path in place, then sends without setting a
    /// deadline; the answer goes to OnReqURL.
    /// </summary>
    public void _ReqURL(string path)
    {
        path = strDefaultPath + path;
        MyDebug.Log(">>> ReqURL : "+path);
        byte[] pathBytes = Encoding.UTF8.GetBytes(path);
        def.encryptBuffer(pathBytes, 0, pathBytes.Length);
        SendMsg(new MSMSG(CMD_REQ_FURL | ENCRYPTED, pathBytes));
    }

    //서버 그룹 이동 처리 후 디스 컨넥션하도록 통보
    public void ReqDisConURL(string path)
    {
        // Same framing as _ReqURL under CMD_DISCON_URL (57 | 128 = 185), and this one sets the
        // reply deadline.
        path = strDefaultPath + path;
        byte[] pathBytes = Encoding.UTF8.GetBytes(path);
        def.encryptBuffer(pathBytes, 0, pathBytes.Length);
        SendMsg(new MSMSG(CMD_DISCON_URL | ENCRYPTED, pathBytes));
        SetResponseTimeOut();
    }

    /// <summary>
    /// Runs on the worker thread; with a callback, reads exactly len bytes into a TextFile and
    /// hands it over, and with len 0 reads nothing and doesn't call it.
    /// </summary>
    void OnReqURL(int len, bool bEncrypted)
    {
        if (cbURL != null)
        {
            MyDebug.Log("OnReqURL>> len:" + len);
            if (len > 0)
            {
                TextFile received = new TextFile();
                byte[] buf = new byte[len];
                ReceiveFull(buf);
                received.load(buf, bEncrypted, true);
                cbURL(received);
            }
        }
        else
        {
            skipData(len);
        }
    }

    #endregion
    //유저에게 메세지를 보냄
    #region CMD_REQ_TALKALL
    public void SetTalkAll_CB(OnNetwork_AckTalkAll cb)
    {
        cbTalkAll = cb;
    }

    //0 - lobby message //CS DEF :: nDRoomID
    //1 - Dungeon Normal message
    //2 - Raid Normal message
    //3 - Guild select notify msg
    //4 - Guild check success msg
    //5 - Guild accept target user
    //6 - Guild reject target user
    //7 - Guild finish msg
    //8 - Duel answer msg
    //9 - Duel finish msg
    //10 - Gungi answer msg
    //410 Gungi finish msg,
    //501 Check group Call Channel,
    //502 Check group Call Battle,
	//511 Check group Location Channel(
	//512 Check group Location Battle
    //1001 - Attaked Msg
    //2001 - Cheat Money (유닛 생산과 상관없이 돈 버는 경우 처리..해킹이 의심될 경우 이용.. 메세지로 정확한 정보를 표현해줌.),
    //2002 - Cheat Horse (컴인의 양이 일정하지 않을 경우 처리)
    //2003 - Cheat Unit (생산품이 제대로 들어오지 않을 경우 처리)
    //2004 - Attack chain,
    //2005 - Attack Power ,
    //2006 - User Power 
    public void TalkAll(int nType, int nParam1, int nParam2, byte[] data)
    {
        // Body: three ints (12 bytes) then data's raw bytes with no length, so 5 data bytes give
        // 17; null data makes BinaryWriter throw here, outside SendMsg's catch. Sent as
        // CMD_REQ_UPDATEDATA | ENCRYPTED, 176.
        MemoryStream sm = new MemoryStream();
        BinaryWriter w = new BinaryWriter(sm);
        w.Write(nType);		//TYPE
        w.Write(nParam1);	//ROOM을 위해서는 nParam1과 nParam2는 서버에게 전달되어야 함.
        w.Write(nParam2);
        w.Write(data);

        SendMsg(new MSMSG(CMD_REQ_UPDATEDATA | ENCRYPTED, sm.ToArray()));
        SetResponseTimeOut();
    }

    void OnTalkAll(int len, bool bEncrypted = false)
    {
        // The first 4 bytes are a member int and the rest UTF-8 text, so len 10 gives 6 text
        // bytes; with no callback or len under 4 the body is skipped.
        if (cbTalkAll != null && len >= 4)
        {
            int nMember = ReadInt();
            byte[] buf = new byte[len - 4];
            ReceiveFull(buf);
            if (cbTalkAll != null)
            {
                cbTalkAll(nMember, Encoding.UTF8.GetString(buf));
            }
        }
        else
        {
            skipData(len);
        }
    }
    #endregion
    //CMD_TALKTO는 클라이언트에서 서버로 보낼 때, 어떤 경우에서? 체크,대전,길드..등 다양하게 대응함 돋깐이 잇엇음.
    #region CMD_TALKTO
    public void TalkTo(int recvRID, int sendRID, int type, byte[] contents)
    {
        // The body carries an inner header: recvRID, CMD_TALK, key 0, the 16-bit contents length,
        // sendRID and type, 16 bytes before contents; null contents throws at contents.Length.
        MemoryStream sm = new MemoryStream();
        BinaryWriter w = new BinaryWriter(sm);
        w.Write(recvRID);							//TO_ID
        w.Write((byte)CMD_TALK);					//CMD_ID
        w.Write((byte)0);							//CMD_KEY
        w.Write((short)(contents.Length));	        //dwLength
        w.Write(sendRID);							//FROM_ID
        w.Write(type);                              //Type
        w.Write(contents);
        SendMsg(new MSMSG(CMD_TALKTO | ENCRYPTED, sm.ToArray()));
        SetResponseTimeOut();
    }

    void OnTalk(int len)
    {
		// Reads 8 bytes beyond len: 4 discarded, the 4-byte sender id, then len bytes; only sender
		// 1 acts, changing MainApp state from the worker thread.
		skipData(4);
        int from = ReadInt();//FROM_ID
		byte[] buf = new byte[len];
		ReceiveFull(buf);
        switch (from)
        {
            case 1:
                if (Ctrl.theMainApp.nGameState == 17)
                    Ctrl.theMainApp.nMainCmd = 1000;	//재방어 공지? ㅡㅡ;;
                MainApp.my.nNotiBattle = 1;
                MainApp.popAttack(Encoding.UTF8.GetString(buf));
                break;
        }

    }
    #endregion
    //넘어온 메세지(오고감 있으면) 새로운 메세지 출력
    #region CMD_REQ_ENTERCHATROOM
    public void EnterRoom(int nRoomID, OnNetwork_EnterRoom cb = null)
    {
        // Replaces any earlier callback; the 8-byte body is nGameID then nRoomID, and no reply
        // deadline is set.
        cbEnterRoom = cb;

        MemoryStream sm = new MemoryStream();
        BinaryWriter w = new BinaryWriter(sm);
        w.Write(nGameID);
        w.Write(nRoomID);

        SendMsg(new MSMSG(CMD_REQ_ENTERCHATROOM | ENCRYPTED, sm.ToArray()));
    }

    void OnEnterRoom()
    {
        // Overwrites the static ids, then calls the callback once and clears it.
        nGameID = ReadInt();
        nRoomID = ReadInt();
        MyDebug.Log("[DEBUG] MSNetwork >> OnEnterRoom >> nGameID:" + nGameID + ", nRoomID:" + nRoomID);
        
        if (cbEnterRoom != null)
        {
            cbEnterRoom(nRoomID);
            cbEnterRoom = null;
        }
    }
    #endregion

    #region private functions
    void SetResponseTimeOut(bool bSet = true)
    {     
            mtPoll.Enter();
            // With bSet the deadline is now plus 10 seconds; clearing sets 0 and also pushes the
            // next echo five seconds ahead.
            tmResponseTimeOut = bSet ? DateTime.Now.Ticks + TimeSpan.FromSeconds(TimeOutSecond).Ticks : 0;
            if (!bSet)
            {
                tmNextEchoTime = DateTime.Now.Ticks + TimeSpan.FromSeconds(EchoIntervalSecond).Ticks;
            }
            mtPoll.Leave();
    }

    void SetNextEchoTime(bool bSet = true)
    {
        mtPoll.Enter();
        tmNextEchoTime = bSet ? DateTime.Now.Ticks + TimeSpan.FromSeconds(EchoIntervalSecond).Ticks : 0;
        mtPoll.Leave();
    }

    void SendByte(byte nValue)
    {
        byte[] buf = new byte[1];
		buf [0] = nValue;
        
		sock.Send(buf);
    }
    
	void SendShort(short nValue)
    {
        // Machine byte order: on little-endian hosts 0x1234 goes out as 0x34, 0x12; the Read
        // helpers decode the same way.
        byte[] buf = BitConverter.GetBytes(nValue);
        sock.Send(buf);
    }
    
	void SendInt(int nValue)
    {
		byte[] buf = BitConverter.GetBytes(nValue);
        sock.Send (buf);
    }

	public void ReceiveFull(byte[] buf)
    {
		int offset = 0;

		while(offset < buf.Length)
		{
			// Receive may return fewer bytes than asked, so this loops; 0 bytes means the peer
			// closed and throws, and the 10-second ReceiveTimeout set at connect makes a stalled
			// read throw too.
			int cb = this.sock.Receive(buf, offset, buf.Length-offset, SocketFlags.None);
			if(cb <= 0)
				throw new SocketException((int)SocketError.ConnectionReset);
			offset += cb;
		}
    }

	public byte ReadByte()
    {
        byte[] buf = new byte[1];
        ReceiveFull(buf);
        return buf[0];
    }

	public short ReadShort()
    {
        byte[] buf = new byte[2];
        ReceiveFull(buf);
        return BitConverter.ToInt16 (buf, 0);
    }

    public ushort ReadUShort()
    {
        byte[] buf = new byte[2];
        ReceiveFull(buf);
        return BitConverter.ToUInt16(buf, 0);
    }

    public int ReadInt()
    {
        byte[] buf = new byte[4];
        ReceiveFull(buf);
        return BitConverter.ToInt32(buf, 0);
    }
    
    public string GetString(byte[] buffer, int offset, int len)
    {
        return Encoding.UTF8.GetString(buffer, offset, len);
    }

    public string ReadString()
    {
        return ReadString(0);
    }

    public string ReadString(int nMaxLen)
    {
        // A 0 length means a 16-bit prefix comes first; a prefix of 5 reads 5 bytes, and a
        // negative one makes the allocation throw OverflowException.
        if (nMaxLen == 0)
            nMaxLen = ReadShort();
        
        byte[] buf = new byte[nMaxLen];
        ReceiveFull(buf);
        return Encoding.UTF8.GetString(buf);
    }
	#endregion
}
