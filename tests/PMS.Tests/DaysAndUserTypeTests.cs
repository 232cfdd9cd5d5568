/*
 * Runs the business-setting and area-setting classes against the database: holidays, rest days,
 * reasons, user types, area groups and deal user types. Each test makes its own key with Key, so
 * rows from different runs never share a park, type or serial. Each test adds, reads, updates and
 * deletes its row, and checks each method's return convention: an ordinary code, a new id, an
 * affected-row count or a bool.
 */
using System;
using System.Data;
using PMS.BLL.areaSetting;
using PMS.BLL.businessSetting;
using PMS.Model.areaSetting;
using PMS.Model.businessSetting;
using Xunit;
using ReasonInfoBusiness = PMS.BLL.businessSetting.ReasonInfo;
using ReasonInfoModel = PMS.Model.businessSetting.ReasonInfo;
using TempDealUserTypeBusiness = PMS.BLL.businessSetting.TempDealUserTypeInfo;
using TempDealUserTypeModel = PMS.Model.businessSetting.TempDealUserTypeInfo;
using UserTypeBusiness = PMS.BLL.businessSetting.UserType;
using UserTypeModel = PMS.Model.businessSetting.UserType;

namespace PMS.Tests
{
    [Collection("server")]
    public class DaysAndUserTypeTests
    {
        private static string Key(string prefix)
        {
            // The prefix plus ten hex characters of a new Guid keeps each key unique and short.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        [Fact]
        public void Holiday_IsAddedOncePerParkAndDay_UpdatedAndDeleted()
        {
            FeteDayInfoBusiness business = new FeteDayInfoBusiness();
            string park = Key("TD-FETE-");
            FeteDayInfo model = new FeteDayInfo { name = "New Year", theDay = "2031-01-01", Discount = 0.5m, ParkID = park };

            // The first Add of a park and day returns 0; adding the same park and day again
            // returns 1, and only one row exists.
            Assert.Equal(0, business.Add(model));
            Assert.Equal(1, business.Add(model));
            model.name = "New Year's Day";
            Assert.True(business.Update(model));
            DataTable rows = business.GetListByParkID(park).Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal("New Year's Day", rows.Rows[0]["name"]);
            Assert.Equal(0.5m, (decimal)rows.Rows[0]["Discount"]);

            // Deletion goes by day and park rather than by id, and returns 0 on success as Add
            // does.
            Assert.Equal(0, business.Delete("2031-01-01", park));
            Assert.Empty(business.GetListByParkID(park).Tables[0].Rows);
        }

        [Fact]
        public void RestDays_AreAddedWithAnIdAndUpdatedById_WithEnglishOrChineseColumns()
        {
            RestDayInfoBusiness business = new RestDayInfoBusiness();
            string park = Key("TD-REST-");

            // RestID is left empty, and the id the add generates is read back from the list.
            Assert.Equal(0, business.Add(new RestDayInfo { RestID = "", ParkID = park, Saturday = 1, Sunday = 1 }));
            string restId = business.GetListByParkID("en", park).Tables[0].Rows[0]["RestID"].ToString();
            Assert.NotEmpty(restId);
            // The update replaces every day by RestID: Saturday, left unset here, reads back as 0.
            Assert.True(business.Update(new RestDayInfo { RestID = restId, ParkID = park, Monday = 1, Sunday = 1 }));

            DataRow en = business.GetListByParkID("en", park).Tables[0].Rows[0];
            Assert.Equal(1, Convert.ToInt32(en["Monday"]));
            Assert.Equal(0, Convert.ToInt32(en["Saturday"]));
            // Passing "1" instead of "en" returns the same row under Chinese column names.
            DataRow zh = business.GetListByParkID("1", park).Tables[0].Rows[0];
            Assert.Equal(1, Convert.ToInt32(zh["星期一"]));
        }

        [Fact]
        public void Reason_IsAddedReadUpdatedAndDeleted()
        {
            ReasonInfoBusiness business = new ReasonInfoBusiness();
            string type = Key("TD-RSN-");

            // Add returns the new id, while Update and Delete return affected-row counts of 1.
            int id = business.Add(new ReasonInfoModel { Reason = "gate jammed", ReasonType = type });
            Assert.True(id > 0);
            Assert.Equal(1, business.Update(new ReasonInfoModel { id = id, Reason = "barrier jammed", ReasonType = type }));
            DataTable rows = business.GetModel(type);
            Assert.Single(rows.Rows);
            Assert.Equal("barrier jammed", rows.Rows[0]["Reason"]);

            Assert.Equal(1, business.Delete(id));
            Assert.Empty(business.GetModel(type).Rows);
        }

        [Fact]
        public void UserType_IsAddedReadUpdatedAndDeleted()
        {
            UserTypeBusiness business = new UserTypeBusiness();
            string key = Key("TD-UT-");
            try
            {
                // Add, Update and Delete return bools here; GetModel returns null once the row is
                // gone.
                Assert.True(business.Add(new UserTypeModel { UserTypeID = key, name = "staff", rateId = "CR1", feteDay_rateId = "HR1", restDay_rateId = "WR1" }));
                Assert.True(business.Update(new UserTypeModel { UserTypeID = key, name = "staff", rateId = "CR2", feteDay_rateId = "HR1", restDay_rateId = "WR1" }));
                Assert.Equal("CR2", business.GetModel(key).rateId);
                Assert.Single(business.GetList("UserTypeID='" + key + "'").Tables[0].Rows);
                Assert.True(business.Delete(key));
                Assert.Null(business.GetModel(key));
            }
            finally
            {
                // Runs even when an assertion failed, so the key's row does not linger.
                business.Delete(key);
            }
        }

        [Fact]
        public void AreaGroup_IsAddedReadUpdatedAndDeleted()
        {
            AreakdGroupBusiness business = new AreakdGroupBusiness();
            string name = Key("TD-GRP-");

            // areaKd1_ids is a plain comma-separated string, stored and returned as given.
            int id = business.Add(new AreakdGroup { name = name, areaKd1_ids = "1,2", state = 1 });
            Assert.True(business.Exists(name));
            Assert.Equal(1, business.Update(new AreakdGroup { id = id, name = name, areaKd1_ids = "1,2,3", state = 1 }));
            // UpdateState changes only state; the row keeps the ids from the previous update.
            Assert.Equal(1, business.UpdateState(new AreakdGroup { id = id, state = 0 }));
            // GetList takes the id as a string.
            DataRow row = business.GetList(id.ToString()).Tables[0].Rows[0];
            Assert.Equal("1,2,3", row["areaKd1_ids"]);
            Assert.Equal(0, Convert.ToInt32(row["state"]));

            Assert.Equal(1, business.Delete(id));
            Assert.False(business.Exists(name));
        }

        [Fact]
        public void DealUserType_IsAddedReadBySerialNumberUpdatedAndDeleted()
        {
            TempDealUserTypeBusiness business = new TempDealUserTypeBusiness();
            string serial = Key("TD-SN-");

            int id = business.Add(new TempDealUserTypeModel { cd_id = "C1", serialNum = serial, userType = 2, value = "v", AddMsg1 = "", AddMsg2 = "", AddMsg3 = "" });
            // GetModel and GetModelBySerialNum both look the row up by serial number.
            TempDealUserTypeModel model = business.GetModel(serial);
            Assert.Equal(id, model.id);
            model.userType = 3;
            Assert.True(business.Update(model));
            Assert.Equal(3, business.GetModelBySerialNum(serial).userType);

            Assert.True(business.Delete(id));
            Assert.False(business.Exists(id));
        }
    }
}
