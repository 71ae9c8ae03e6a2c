/*
 * Reads and writes a local SQLite database for prices, CAD option details, model textures with
 * their shader subgroups, log entries, house locations and material categories. Every method
 * shares the class's `dbCmd` command and `reader` field. It creates `dbCmd` from `dbConn` when it
 * is null, sets `CommandText` and any parameters, runs `ExecuteReader`, maps rows into DTOs and
 * closes the reader. Comma-separated ID strings go through `fnAddIdListParams`, which adds
 * numbered parameters to `dbCmd` and returns their names for an `IN (...)` clause. Parameters are
 * cleared before and after each query so they do not leak into the next query on the shared
 * command. The two insert methods wrap their statements in a transaction and commit after the
 * loop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using UnityEngine.UI;

public partial class CDataBaseLocal{

	//根据产品ids获取产品对应的基础价格和附加价格
	public List<ProductPriceDto> fnGetProductPriceAndDetailsByProductIDs(string proIDs)
	{
		// Builds one `ProductPriceDto` per distinct `PriceID` among the given products. Each DTO
		// collects every detail row of that price and then gets a "_"-joined title string.
		var result = new List<ProductPriceDto>();
		// The command is created once and then reused by every method of the class.
		if(dbCmd == null)
		{
			dbCmd = dbConn.CreateCommand();
		}

		//获取产品基础价和附加价 
		string sql = "select ProductPriceDetails.*,ProductPriceOptionDetails.BindType,"+
		"ProductPriceOptionDetails.TextureID,ProductPriceOptionDetails.TextureID,"+
		"ProductPrices.FinallyPrice "+
		"from (ProductPriceDetails  left join ProductPriceOptionDetails on ProductPriceDetails.PriceOptionDetailID = ProductPriceOptionDetails.ID) "+
		"inner join ProductPrices on ProductPriceDetails.PriceID = ProductPrices.ID "+
		"WHERE ProductPriceDetails.PriceID in (SELECT ID FROM ProductPrices WHERE ProductID in ({0}))";
		// Clearing first ensures the ID parameters added next are the only ones bound to the
		// shared command.
		dbCmd.Parameters.Clear();
		// For proIDs "5, '7'" this binds @id0=5 and @id1=7 and turns the clause into "in
		// (@id0,@id1)". A null or empty string binds nothing and inserts an empty list.
		sql = string.Format(sql, fnAddIdListParams("@id", proIDs));
		dbCmd.CommandText = sql;
		reader = dbCmd.ExecuteReader();  
		dbCmd.Parameters.Clear();
		//记录产品id
		List<int> logProID = new List<int>();
		// Each row is one ProductPriceDetails row joined to its price. The option detail is
		// left-joined, so BindType and TextureID can be NULL.
		while (reader.Read()) {
			//价格id
			int priceID = reader.GetInt32(reader.GetOrdinal("PriceID"));
			//记录有价格了，就不再建dto，避免产品里一个价格表varity不一致导致一条信息建一个对象的情况
			ProductPriceDto priceDto = null;

			// `logProID` holds the price IDs that already have a DTO. A repeat is found by a
			// linear search of `result`. For rows with PriceID 3, 3, 8 this yields two DTOs, and
			// the first holds two details.
			if(logProID.Contains(priceID))
			{
				foreach(ProductPriceDto dto in result)
				{
					if(priceID == dto.ID)
					{
						priceDto = dto;
						break;
					}
				}
			}else{
				priceDto = new ProductPriceDto();
				priceDto.details = new List<ProductPriceDetailDto>();

				priceDto.ID = priceID;
				// ProductID and FinallyPrice are taken only from the first row seen for each
				// price. Later rows only add details.
				priceDto.productID = reader.GetInt32(reader.GetOrdinal("ProductID"));
				//最终价格 = 产品基础价格 + 附加价格
				priceDto.FinallyPrice = reader.GetDouble(reader.GetOrdinal("FinallyPrice"));

		        result.Add(priceDto);

		     	//加到logproid中
		     	logProID.Add(priceID);   
			}

			//第二个相同类型的时候
			ProductPriceDetailDto priceDetailDto = new ProductPriceDetailDto();
	        // `ID` here is the ProductPriceDetails row ID, since the option detail's own ID column
	        // is not in the select list.
	        priceDetailDto.ID = reader.GetInt32(reader.GetOrdinal("ID"));
	        //获取标题
	        priceDetailDto.title = reader.GetString(reader.GetOrdinal("PriceOptoinDetailTitle"));
	        // BindType stays 0 when the left join found no option detail (NULL) or when the value
	        // cannot be read as an integer.
	        priceDetailDto.BindType = 0;
	        if(!reader.IsDBNull(reader.GetOrdinal("BindType")))
	        {
	        	try{
		        	priceDetailDto.BindType = reader.GetInt32(reader.GetOrdinal("BindType"));

	        	}
	        	catch
	        	{
	        		priceDetailDto.BindType = 0;
	        	}
	        }

	        // The detail goes into either the existing DTO found above or the one just created.
	        priceDto.details.Add(priceDetailDto);
		}

	    //关闭连接  
	    reader.Close();

	    //最后把附加价格组合到一起，方便报价
	    foreach(var item in result)
	    {
	    	// After the reader is closed, each price's non-empty titles are joined in row order.
	    	// Titles "A" and "B" give "A_B". A DTO with no details keeps `detailsTitleStr` unset.
	    	if(item!=null && item.details!=null && item.details.Count>0)
	    	{
	    		var detailTitleList = new List<string>();
	    		//遍历
	    		foreach(var detail in item.details)
	    		{
	    			if(detail!=null && !string.IsNullOrEmpty(detail.title))
	    			{
	    				detailTitleList.Add(detail.title);
	    			}
	    		}

	    		item.detailsTitleStr = String.Join("_",detailTitleList.ToArray());
	    	}
	    }



		//返回
		return result;
	}

	//获取cad产品组合信息
	public List<ProductPriceOptionDetails> fnGetD3ProductPriceOptionDetailByProductIDs(string proIDs)
	{
		// Runs two queries. The first collects the IDs of the grandchild categories of 9010 and
		// 1000. The second keeps BindType 1 option details of the given products only when the
		// product's CategoryID is in that set.
		var result = new List<ProductPriceOptionDetails>();
		if(dbCmd == null)
		{
			dbCmd = dbConn.CreateCommand();
		}

		//获取D3ProductCategory id
		var logD3ProductCategoryID = new List<int>();
		// The nested query selects categories whose parent is itself a child of 9010 or 1000, that
		// is, two levels below them.
		string sql_D3plist ="SELECT id FROM D3ProductCategory WHERE parentID in (SELECT id FROM D3ProductCategory WHERE parentID in (9010, 1000))";
		dbCmd.CommandText = sql_D3plist;
		reader = dbCmd.ExecuteReader();  
		while (reader.Read()) {

			//记录id
			if(!reader.IsDBNull(reader.GetOrdinal("ID")))
			{
				int cateid = reader.GetInt32(reader.GetOrdinal("ID"));
				// NULL IDs and repeats are skipped, so each category ID is stored once.
				if(!logD3ProductCategoryID.Contains(cateid))
				{
					logD3ProductCategoryID.Add(cateid);
				}
			}
		}
		//关闭连接  
		reader.Close();

		//获取产品基础价和附加价 
		string sql = "select ProductPriceOptionDetails.*, ProductPriceDetails. PriceID , Products.CategoryID "+
		"from (ProductPriceOptionDetails inner join ProductPriceDetails on ProductPriceOptionDetails.ID = ProductPriceDetails.PriceOptionDetailID) "+
		"inner join Products on ProductPriceOptionDetails.ProductID = Products.ID "+
		"where ProductPriceOptionDetails.ProductID in ({0}) AND ProductPriceOptionDetails.BindType = 1";
		dbCmd.Parameters.Clear();
		sql = string.Format(sql, fnAddIdListParams("@id", proIDs));
		dbCmd.CommandText = sql;
		reader = dbCmd.ExecuteReader();  
		dbCmd.Parameters.Clear();
		// One option detail linked to several price details produces one entry per matching
		// PriceID.
		while (reader.Read()) {

			//在cad产品列表内才记录
			bool isContain= false;
			// A row whose CategoryID is NULL or outside the collected set is dropped.
			if(!reader.IsDBNull(reader.GetOrdinal("CategoryID")))
			{
				int cateid = reader.GetInt32(reader.GetOrdinal("CategoryID"));
				if(logD3ProductCategoryID.Contains(cateid))
				{
					isContain = true;
				}
			}

			if(isContain)
			{
				ProductPriceOptionDetails ppod = new ProductPriceOptionDetails();
				// Each field keeps its default when its column is NULL. TextureID and PriceID also
				// fall back to 0 when GetInt32 throws.
				if(!reader.IsDBNull(reader.GetOrdinal("Title")))
		        {
		            ppod.Title = reader.GetString(reader.GetOrdinal("Title"));
		        }
		        if(!reader.IsDBNull(reader.GetOrdinal("ID")))
		        {
		            ppod.ID = reader.GetInt32(reader.GetOrdinal("ID"));
		        }
		        if(!reader.IsDBNull(reader.GetOrdinal("ProductID")))
		        {
		        	ppod.productID = reader.GetInt32(reader.GetOrdinal("ProductID"));
		        }
		        if(!reader.IsDBNull(reader.GetOrdinal("TextureID")))
		        {
		            try{
		            	ppod.textureID = reader.GetInt32(reader.GetOrdinal("TextureID"));
		            }catch{
		            	ppod.textureID =0;
		            }
		        }
				if(!reader.IsDBNull(reader.GetOrdinal("PriceID")))
		        {
		            try{
		            	ppod.priceID = reader.GetInt32(reader.GetOrdinal("PriceID"));
		            }catch{
		            	ppod.priceID = 0;
		            }


		        }
		        result.Add(ppod);
			}

		}
	    //关闭连接  
	    reader.Close();

		//返回
		return result;
	}
	//获取多个产品的贴图信息
	 public List<ProductModelTextures> fnGetProAllModelTexturesByProID(string proID)
    {
        // Returns one `ProductModelTextures` per ProductModelTextures row whose ProductID is in
        // the list, in reader order, with the integer IDs stored as strings.
        List<ProductModelTextures> result = new List<ProductModelTextures>();
        //初始化数据库信息    
		if(dbCmd == null)
		{
			dbCmd = dbConn.CreateCommand();
		}     
		dbCmd.Parameters.Clear();
        string sql = "select * from ProductModelTextures where ProductID in("+fnAddIdListParams("@id", proID)+")";  
		dbCmd.CommandText = sql;  
        reader = dbCmd.ExecuteReader();  
		dbCmd.Parameters.Clear();
        while (reader.Read())  
        {  
			ProductModelTextures mt = new ProductModelTextures();

			// ModelID, ID and ImageU3DUrl are read with no NULL check, unlike the optional columns
			// below.
			int modelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
            mt.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();  
            mt.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
            mt.ModelID = modelID+"";
            
            if(reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
            {
            	mt.ImageU3DFileResourceSize =0;
            }else{

            mt.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
        	}

         // Each URL column is read only when it is non-NULL and its declared type is "text",
         // compared case-insensitively. Anything else becomes "". Each size column becomes 0 when
         // NULL.
         if(reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) ||
             reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower()!="text")
            {
            	mt.smallImageU3DUrl = "";
            }
            else
            {
            	mt.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
            }

            if(reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
            {
            	mt.smallImageU3DUrlResourceSize =0;
            }else{
            	mt.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
            }

            if(reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) || 			
				reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower()!="text")
            {
            	mt.NormalU3DUrl = "";
            }else
            {
            	mt.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl")); 
            }
            
            if(reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
            {
            	mt.NormalU3DFileSizeByte =0;
            }
            else{
            mt.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte")); 
            }



            if(reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) || 
                reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower()!="text")
            {
            	mt.ImageTextureUrl = "";
            }else
            {
            	mt.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
            }
            
            if(reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
            {
            	mt.ImageTextureFileSizeByte =0;
            }else{
            	mt.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
            }




            if(reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) || 
                reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower()!="text")
            {
            	mt.SmallImageTextureUrl = "";
            }else{
            	mt.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
            }
            
            if(reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
            {
            	mt.SmallImageTextureFileSizeByte =0;
            }else{
            	mt.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
            }






            if(reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) ||
                reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower()!="text")
            {
            	mt.WrapperUrl = "";
            }else{
            	mt.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
            }
            if(reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
            {
            	mt.WrapperFileSizeByte =0;
            }else{
            	mt.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
            }


            if(reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) ||
                reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower()!="text")
            {
            	mt.SmallWrapperUrl = "";
            }else{
            	mt.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
            }
            if(reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
            {
            	mt.SmallWrapperFileSizeByte =0;
            }else{
            	mt.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
            }

			result.Add(mt);

        }
        reader.Close();  

        return result;
    }

	//根据makeupIds获取modeltextures
	public Dictionary<string, ProductModelTextures> fnGetProductModelTexturesList(string strMakeUPID)
	{
		// Returns textures keyed by their ID string, matched on ProductModelTextures.ID rather
		// than ProductID. A second query then appends each model's ProductModelSubGroups rows to
		// every texture that has that ModelID.
		Dictionary<string,ProductModelTextures> result = new Dictionary<string, ProductModelTextures>();


		//初始化数据库信息    
		if(dbCmd == null)
		{
			dbCmd = dbConn.CreateCommand();
		}     
		dbCmd.Parameters.Clear();
		string sql = "select * from ProductModelTextures where ID in("+fnAddIdListParams("@id", strMakeUPID)+")";

		dbCmd.CommandText = sql;  
		reader = dbCmd.ExecuteReader();  
		dbCmd.Parameters.Clear();

		//记录modelid 用于下方查询modelsubgroups
		List<string> logModelIds= new List<string>();

		while (reader.Read())  
		{  
			ProductModelTextures pmt = new ProductModelTextures();

			int modelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
			// Model IDs are logged once per texture, so textures that share a model repeat it in
			// the later IN list.
			logModelIds.Add(modelID+"");

			// The columns below follow the same rules as in `fnGetProAllModelTexturesByProID`:
			// text-typed URLs or "", and sizes or 0.
			pmt.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();  
			pmt.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
			pmt.ModelID = modelID+"";

			if(reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
			{
				pmt.ImageU3DFileResourceSize =0;
			}else{

				pmt.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
			}

			if(reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) ||
				reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower()!="text")
			{
				pmt.smallImageU3DUrl = "";
			}
			else
			{
				pmt.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
			}

			if(reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
			{
				pmt.smallImageU3DUrlResourceSize =0;
			}else{
				pmt.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
			}

			if(reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) || 			
				reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower()!="text")
			{
				pmt.NormalU3DUrl = "";
			}else
			{
				pmt.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl")); 
			}

			if(reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
			{
				pmt.NormalU3DFileSizeByte =0;
			}
			else{
				pmt.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte")); 
			}



			if(reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) || 
				reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower()!="text")
			{
				pmt.ImageTextureUrl = "";
			}else
			{
				pmt.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
			}

			if(reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
			{
				pmt.ImageTextureFileSizeByte =0;
			}else{
				pmt.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
			}




			if(reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) || 
				reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower()!="text")
			{
				pmt.SmallImageTextureUrl = "";
			}else{
				pmt.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
			}

			if(reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
			{
				pmt.SmallImageTextureFileSizeByte =0;
			}else{
				pmt.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
			}






			if(reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) ||
				reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower()!="text")
			{
				pmt.WrapperUrl = "";
			}else{
				pmt.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
			}
			if(reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
			{
				pmt.WrapperFileSizeByte =0;
			}else{
				pmt.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
			}


			if(reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) ||
				reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower()!="text")
			{
				pmt.SmallWrapperUrl = "";
			}else{
				pmt.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
			}
			if(reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
			{
				pmt.SmallWrapperFileSizeByte =0;
			}else{
				pmt.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
			}



			// `Dictionary.Add` throws ArgumentException if the same ID string comes back twice.
			result.Add(pmt.ID, pmt);


		}
		reader.Close();  

		/**********************下面获取14着色器信息********************/
		if(logModelIds.Count>0)
		{
			// The list holds formatted integers, e.g. "4,4,9", and it is put into the SQL text
			// directly rather than bound as parameters.
			string modelIds = String.Join(",",logModelIds.ToArray());

			//拼凑sql
			string sql2 = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID in ("+modelIds+")";
			// The parameters were already cleared after the first query, so this statement runs
			// with none bound.
			dbCmd.CommandText = sql2;
			reader = dbCmd.ExecuteReader();  
			while (reader.Read()) {
				ProductModelSubGroups pmsg = new ProductModelSubGroups();
				// ModelID is kept as a string so it compares equal to the textures' string ModelID
				// below.
				pmsg.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID")) +"" ;
				// Code is read only when it is not NULL and its type is text, and anything else
				// becomes "".
				if(!reader.IsDBNull(reader.GetOrdinal("Code")) &&
					reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower()=="text" )
				{
					pmsg.Code = reader.GetString(reader.GetOrdinal("Code"));
				}else{
					pmsg.Code = "";
				}

				if(reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) ||
					reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower()!="text"
					)
				{
					pmsg.ShaderUrl = "";
				}
				else{
					pmsg.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
				}

				if(reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
				{
					pmsg.ShaderFileResourceSize = 0; 
				}
				else{
					pmsg.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize")); 
				}

				//现在上面已经拿到14个着色器信息
				//要根据modelid找出 对应的 modelTexture
				//然后把着色器信息添加到 相应modelTexture里的着色器列表里。

				foreach(string key in result.Keys)
				{
					// Every texture with the matching ModelID gets the same `pmsg` instance, so
					// two textures on model 4 share one subgroup object. The scan over all
					// textures runs once per subgroup row.
					var oneModel = result[key];
					if(oneModel.ModelID == pmsg.ModelID)
					{
						//把着色器信息放到对就的model里
						oneModel.TextureList.Add(pmsg);
					}
				}



			}
			//关闭连接  
			reader.Close();
		}

		return result;
	}

	//把逗号分隔的id列表添加为参数，返回参数名列表
	private string fnAddIdListParams(string prefix, string ids)
	{
		// Splits on commas and strips whitespace and quotes from each part, skipping parts left
		// empty. Names are numbered by how many were added, so "1,,2" binds @id0=1 and @id1=2 and
		// returns "@id0,@id1". Parameters are appended to `dbCmd`, so callers clear them first.
		var names = new List<string>();
		if(!string.IsNullOrEmpty(ids))
		{
			foreach(string part in ids.Split(','))
			{
				// Trimming whitespace, then quotes, then whitespace again turns " ' 12 ' " into
				// "12".
				string id = part.Trim().Trim('\'', '"').Trim();
				if(id.Length == 0)
				{
					continue;
				}
				string name = prefix + names.Count;
				IDbDataParameter param = dbCmd.CreateParameter();
				param.ParameterName = name;
				long number;
				// Numeric parts are bound as long values, and any other text is bound as a string.
				if(long.TryParse(id, out number))
				{
					param.Value = number;
				}
				else
				{
					param.Value = id;
				}
				dbCmd.Parameters.Add(param);
				names.Add(name);
			}
		}
		return String.Join(",", names.ToArray());
	}

	//添加文本参数
	private void fnAddTextParam(string name, object value)
	{
		// Every value is bound as a string. Convert.ToString turns a null object into "" and a
		// bool true into "True".
		IDbDataParameter param = dbCmd.CreateParameter();
		param.ParameterName = name;
		param.Value = Convert.ToString(value);
		dbCmd.Parameters.Add(param);
	}

	//insert log info
	public void fnWriteLogInfoToSql(List<LogInfoObject> logInfoList)
	{
		//初始化数据库信息    
		if(dbCmd == null){
			dbCmd = dbConn.CreateCommand();
		} 

		//启动事务
		dbCmd.Transaction = dbConn.BeginTransaction(); 

		// Inserts every log entry inside one transaction started on `dbConn` and attached to
		// `dbCmd`. The 120-second timeout and text command type apply to each insert.
		dbCmd.CommandTimeout = 120;
		dbCmd.CommandType= System.Data.CommandType.Text;
		string sql = null;


		foreach(LogInfoObject logInfo in logInfoList)
		{
			//执行insert
			sql = "insert into LogInfo" +
				" (CallingFileName,CallingFuncName, CallingOS,CallingTime, CallingJson, CallingParams,"+
				" TargetFunName,TargetOS, OutputJson,OutputParams, "+
				" IsSuccess,ErrorMessage,ErrorType, CompletedTime)" +
				" VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13)";
			// The fourteen values follow the column order, so values[i] binds to @p{i}. All of
			// them are stored as text through `fnAddTextParam`.
			object[] values = { logInfo.CallingFileName, logInfo.CallingFuncName, logInfo.CallingOS, logInfo.CallingTime, logInfo.CallingJson, logInfo.CallingParams, logInfo.TargetFunName,
				logInfo.TargetOS, logInfo.OutputJson, logInfo.OutputParams, logInfo.IsSuccess, logInfo.ErrorMessage, logInfo.ErrorType, logInfo.CompletedTime };
			dbCmd.Parameters.Clear();
			for(int i = 0; i < values.Length; i++)
			{
				fnAddTextParam("@p" + i, values[i]);
			}
			dbCmd.CommandText = sql;
			// The insert is run through ExecuteReader, and the reader is closed at once so the
			// shared command can run the next row.
			reader = dbCmd.ExecuteReader();  
			reader.Close();
		}
		// The caller's list is emptied before Commit, so the entries are gone from the list even
		// if Commit throws.
		dbCmd.Parameters.Clear();

		//清除data
		logInfoList.Clear();

		//提交
		dbCmd.Transaction.Commit();
	}
	//insert log info


	//根据guid获取地址
	public HouseSolutionArea fnReadLocationBySolutionGUID(string guid)
	{
		// Stays null when no row matches. With several matching rows, each one replaces the
		// previous object, so the last row wins.
		HouseSolutionArea result = null;
		//初始化数据库信息    
		if(dbCmd == null){
			dbCmd = dbConn.CreateCommand();
		}
		//根据guid 获取信息
		string sql = "SELECT * FROM HouseSolutionArea WHERE SolutionGUID = @guid";
		dbCmd.Parameters.Clear();
		// The GUID is bound as text, and a null guid is bound as "".
		fnAddTextParam("@guid", guid);
		dbCmd.CommandText = sql;
		reader = dbCmd.ExecuteReader();  
		while (reader.Read())  {
			result = new HouseSolutionArea();
			//id
			result.SolutionGUID = reader.GetString(reader.GetOrdinal("SolutionGUID"));
			//地址
			result.Province = reader.GetString(reader.GetOrdinal("Province"));
			result.City = reader.GetString(reader.GetOrdinal("City"));
			result.County = reader.GetString(reader.GetOrdinal("County"));
			result.HouseType = reader.GetString(reader.GetOrdinal("HouseType"));
			result.CommunityName = reader.GetString(reader.GetOrdinal("CommunityName"));
		}
		reader.Close();  
		dbCmd.Parameters.Clear();

		return result;     
	}

	//材质插入操作
	public void insertMaterialCategoriesData(List<MaterialCategoriesData> categorys, int ParentID)
	{
		//初始化数据库信息    
		if(dbCmd == null){
			dbCmd = dbConn.CreateCommand();
		} 

		//启动事务
		dbCmd.Transaction = dbConn.BeginTransaction(); 

		// Within one transaction, deletes every category under ParentID and inserts the given list
		// under that ParentID, which replaces that parent's children.
		dbCmd.CommandTimeout = 120;
		dbCmd.CommandType= System.Data.CommandType.Text;

		//清除数据
		dbCmd.CommandText = "delete from MaterialCategories Where ParentID="+ParentID;  
		reader = dbCmd.ExecuteReader();  
		reader.Close();

		string sql = null;


		foreach(MaterialCategoriesData materials in categorys)
		{
			//执行insert
			sql = string.Format("insert into MaterialCategories(CategoryID,Name,ImageUrl,CompanyID,Sequence,ParentID) VALUES ('{0}',@name,@imageUrl,@companyID,'{1}','{2}')",
				materials.ID, materials.Sequence, ParentID);
			// ID, Sequence and ParentID are formatted into the SQL in quotes, while Name, ImageUrl
			// and CompanyID are text parameters. ID 12, Sequence 3 and ParentID 5 give "VALUES
			// ('12',@name,@imageUrl,@companyID,'3','5')".
			dbCmd.Parameters.Clear();
			fnAddTextParam("@name", materials.Name);
			fnAddTextParam("@imageUrl", materials.ImageUrl);
			fnAddTextParam("@companyID", materials.CompanyID);
			dbCmd.CommandText = sql;
			reader = dbCmd.ExecuteReader();  
			reader.Close();
		}
		dbCmd.Parameters.Clear();
		//提交
		dbCmd.Transaction.Commit();
	}

	//获取材质信息
	public List<MaterialCategoriesData> getMaterialCategoriesData(int categoryID,bool loadProductOrMaterails)
	{
		// Picks one of four queries. A categoryID of 0 selects top-level rows (ParentID = 0), and
		// any other value selects that category's children. With `loadProductOrMaterails` true,
		// only the ChangeMatPanel window's CompanyID matches; with it false, CompanyID '1000' is
		// also included. Results are ordered by Sequence.
		List<MaterialCategoriesData> materialCategoriesDatas = new List<MaterialCategoriesData>();
		//初始化数据库信息
		if(dbCmd == null){
			dbCmd = dbConn.CreateCommand();
		} 
		string sql = string.Empty;
		if(categoryID != 0)
		{
			if(loadProductOrMaterails)
			{
				sql = string.Format("select * from MaterialCategories where CompanyID in ('{0}') and ParentID = '{1}' order by Sequence", UIBaseManger.GetWindow<ChangeMatPanel>().CompanyID, categoryID); 
			}
			else
			{
				sql = string.Format("select * from MaterialCategories where CompanyID in ('{0}','1000') and ParentID = '{1}' order by Sequence", UIBaseManger.GetWindow<ChangeMatPanel>().CompanyID, categoryID); 
			}
		}
		else
		{
			if(loadProductOrMaterails)
			{
				sql = string.Format("select * from MaterialCategories where CompanyID in ('{0}') and ParentID = 0 order by Sequence", UIBaseManger.GetWindow<ChangeMatPanel>().CompanyID);
			}
			else
			{
				sql = string.Format("select * from MaterialCategories where CompanyID in ('{0}','1000') and ParentID = 0 order by Sequence", UIBaseManger.GetWindow<ChangeMatPanel>().CompanyID);
			}
		}


		dbCmd.CommandText = sql;
		reader = dbCmd.ExecuteReader();  
		while (reader.Read()) {
			MaterialCategoriesData materialCategories = new MaterialCategoriesData();
			materialCategories.ID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
			materialCategories.Name = reader.GetString(reader.GetOrdinal("Name"));
			materialCategories.ImageUrl = reader.GetString(reader.GetOrdinal("ImageUrl"));
			materialCategories.Sequence = reader.GetInt32(reader.GetOrdinal("Sequence"));
			materialCategoriesDatas.Add(materialCategories);
		}
		// If nothing matched and the flag is true, the first reader is closed and every CompanyID
		// '1000' row is loaded instead, regardless of parent, with no ordering and Sequence left
		// unset. If nothing matched and the flag is false, the empty list is returned.
		if (materialCategoriesDatas.Count <= 0)
		{
			if(loadProductOrMaterails)
			{
				reader.Close();
				sql = "select * from MaterialCategories where CompanyID='1000'";
				dbCmd.CommandText = sql;
				reader = dbCmd.ExecuteReader();
				while (reader.Read())
				{
					MaterialCategoriesData m = new MaterialCategoriesData();
					m.ID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
					m.Name = reader.GetString(reader.GetOrdinal("Name"));
					m.ImageUrl = reader.GetString(reader.GetOrdinal("ImageUrl"));
					materialCategoriesDatas.Add(m);
				}
			}

		}
		// Closes whichever reader is open at this point, either the first query's or the
		// fallback's.
		reader.Close();

		return materialCategoriesDatas;
	}
}
