/*
 * Provides the business layer for stored email records, forwarding each call to
 * EmailInfoSqlHandle. List reads return a DataSet. GetModelList takes the first table of that
 * DataSet and maps its rows into EmailInfo objects through DataTableToList.
 */
namespace BLL.businessSetting
{
    using MySqlDAL.businessSetting;
    using PMS.Model.hardwareSetting;
    using System.Collections.Generic;
    using System.Data;

    public class EmailInfoBusiness
    {
        private readonly EmailInfoSqlHandle dal = new EmailInfoSqlHandle();

        public EmailInfoBusiness()
        {
        }

        public bool Add(string SenderAddress, string SenderUserName, string SenderPwd, string RecipientAddress, string CCAddress, string MailSubject, string MailContent, string MailAttachments)
        {
            return this.dal.Add(SenderAddress, SenderUserName, SenderPwd, RecipientAddress, CCAddress, MailSubject, MailContent, MailAttachments);
        }

        /// <summary>
        /// Each column is read by name and converted with ToString, so a DBNull value becomes an
        /// empty string. A table that lacks one of these columns throws.
        /// </summary>
        public List<EmailInfo> DataTableToList(DataTable dt)
        {
            List<EmailInfo> list = new List<EmailInfo>();
            // An empty table produces an empty list, not null.
            int count = dt.Rows.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    EmailInfo item = new EmailInfo();
                    item.SenderAddress = dt.Rows[i]["SenderAddress"].ToString();
                    item.SenderUserName = dt.Rows[i]["SenderUserName"].ToString();
                    item.SenderPwd = dt.Rows[i]["SenderPwd"].ToString();
                    item.RecipientAddress = dt.Rows[i]["RecipientAddress"].ToString();
                    item.CCAddress = dt.Rows[i]["CCAddress"].ToString();
                    item.MailSubject = dt.Rows[i]["MailSubject"].ToString();
                    item.MailContent = dt.Rows[i]["MailContent"].ToString();
                    item.MailAttachments = dt.Rows[i]["MailAttachments"].ToString();
                    list.Add(item);
                }
            }
            return list;
        }

        public DataSet GetAllList()
        {
            return this.GetList("");
        }

        public EmailInfo GetModel(int id)
        {
            return this.dal.GetModel(id);
        }

        public DataSet GetList(string strWhere)
        {
            return this.dal.GetList(strWhere);
        }

        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return this.dal.GetList(Top, strWhere, filedOrder);
        }

        public List<EmailInfo> GetModelList(string strWhere)
        {
            DataSet list = this.dal.GetList(strWhere);
            // This uses only the first table and requires the DataSet to contain at least one
            // table.
            return this.DataTableToList(list.Tables[0]);
        }

        public bool Update(EmailInfo model)
        {
            return this.dal.Update(model);
        }
    }
}
