/*
 * Holds one outgoing message as passed to the constructor: its opcode, its key-value payload and
 * the sender object; CommonData.lastSendData keeps a list of these.
 */
using System.Collections.Generic;

//　发送NCG包的缓存。　2013-02-19
public class MsgSendItem
{
    public OpManager msgOP;
    public Dictionary<string, object> sendItemmsg;
    public object msgSender;

    public MsgSendItem(OpManager op,Dictionary<string,object> msg,object sender)
    {
        msgOP = op;
        sendItemmsg = msg;
        msgSender = sender;
    }
}
