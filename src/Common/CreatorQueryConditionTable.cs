/*
 * Builds an empty table named QueryCondition whose rows pair a name with a value, both held as
 * strings.
 */
using System;
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 描述 查询条件表。
	/// </summary>
	public class CreatorQueryConditionTable
	{
		/// <summary>
		/// 创建带Name、Value列的查询条件表
		/// </summary>
		public DataTable Creator()
		{
			DataTable dtCondition = new DataTable("QueryCondition");
			dtCondition.Columns.Add("Name");
			dtCondition.Columns.Add("Value");
			return dtCondition;
		}
	}
}
