/*
 * Reply carrying the player's mail list, alongside the success flag and error text of every REST
 * reply.
 */
using System.Collections.Generic;

namespace WuZiLianZhu
{
    public class MailResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public List<MailItemStruct> MailList    { get; set; }
    }
}
