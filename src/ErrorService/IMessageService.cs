/*--------------------------------------------------------------------------------*/
/*
 * Description: This file contains all  of the  virtual method  that inherit  class Services need
 * to implement.
 */
/*--------------------------------------------------------------------------------*/
using System;

namespace USB_link.ErrorService
{
    /// <summary>
    /// The overloads differ in where sender, recipient and credentials come from; each returns true
    /// only after a send completes.
    /// </summary>
    public interface IMessageService 
    {
        bool SendMessage(String sender, String reciever, String senderPassword, String subject, String body);
        bool SendMessage(String subject, String body);
        bool SendMessage();
        bool RecieveMessage();
    }
}
