/*
 * Loads product records from the local SQLite database and builds each one into a tree with its
 * models, model textures, materials, shader subgroups and category name, and also answers two
 * single-value lookups by GUID and by texture ID. The main loader runs a fixed chain of queries:
 * products first, then models by product ID, then textures, materials and subgroups by the
 * collected model IDs, then categories by the collected category IDs. Child rows are attached by
 * matching their string IDs against objects already in the list. Every query goes through the
 * shared dbCmd, which is created from dbConn on first use, and through the shared reader field.
 * That reader must be closed before the next ExecuteReader, so the steps cannot be interleaved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public partial class CDataBaseLocal
{
	/// <summary>
	/// Returns an empty list when given no IDs; otherwise returns one Products per row of the
	/// joined query, each with its nested lists filled where matching rows exist.
	/// </summary>
	public List<Products> fnGetProductReleaseDataByProductIDs(List<string> productIDs)
	{
		List<Products> productList = new List<Products>();
		List<int> categoryIDs = new List<int>();
		// Returning here keeps the builder below from producing a bare "(" that would make the IN
		// clause invalid SQL.
		if (productIDs.Count == 0)
		{
			return productList;
		}
		// Builds a parameter list, not literal values, e.g. IDs ["5","9"] give
		// "(@productID0,@productID1)" and a single ID gives "(@productID0)".
		string idPlaceholders = "(";
		for (int i = 0; i < productIDs.Count; i++)
		{
			if (i == productIDs.Count - 1)
			{
				idPlaceholders = idPlaceholders + "@productID" + i + ")";
			}
			else
			{
				idPlaceholders = idPlaceholders + "@productID" + i + ",";
			}
		}
		// The CategoryID null filter lets the unconditional GetInt32 on CategoryID below succeed;
		// the left join keeps products that have no download-manager row.
		string commandText = "select Products.*,DownloadManagerList.DownloadStatus from Products left join DownloadManagerList on Products.ID = DownloadManagerList.ID where Products.CategoryID is not null and Products.ID in " + idPlaceholders;
		// dbCmd is reused across calls, so it is created only once from dbConn.
		if (dbCmd == null)
		{
			dbCmd = dbConn.CreateCommand();
		}
		// Clears parameters left by an earlier call; the ones added next stay bound until after
		// the ProductModels query, which reuses the same placeholders.
		dbCmd.Parameters.Clear();
		for (int n = 0; n < productIDs.Count; n++)
		{
			IDbDataParameter parameter = dbCmd.CreateParameter();
			parameter.ParameterName = "@productID" + n;
			parameter.Value = productIDs[n];
			dbCmd.Parameters.Add(parameter);
		}
		dbCmd.CommandText = commandText;
		// The result is stored in the shared reader field, and each later query overwrites it
		// after closing it.
		reader = dbCmd.ExecuteReader();
		while (reader.Read())
		{
			Products products = new Products();
			products.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
			if (!reader.IsDBNull(reader.GetOrdinal("DefaultSpecification")))
			{
				products.DefaultSpecification = reader.GetString(reader.GetOrdinal("DefaultSpecification"));
			}
			// Only a non-null DefaultPriceID leads to reading DefaultFinallyPrice; otherwise both
			// are set to zero.
			if (!reader.IsDBNull(reader.GetOrdinal("DefaultPriceID")))
			{
				products.DefaultPriceID = reader.GetInt32(reader.GetOrdinal("DefaultPriceID"));
				products.DefaultFinallyPrice = reader.GetDouble(reader.GetOrdinal("DefaultFinallyPrice"));
			}
			else
			{
				products.DefaultPriceID = 0;
				products.DefaultFinallyPrice = 0.0;
			}
			products.CategoryID = reader.GetInt32(reader.GetOrdinal("CategoryID"));
			products.ProductCompanyID = reader.GetInt32(reader.GetOrdinal("ProductCompanyID"));
			// A text field is read only when it is non-null and its column reports the type name
			// "text"; any other value becomes an empty string rather than null.
			if (!reader.IsDBNull(reader.GetOrdinal("BrandName")) && reader.GetDataTypeName(reader.GetOrdinal("BrandName")).ToLower() == "text")
			{
				products.BrandName = reader.GetString(reader.GetOrdinal("BrandName"));
			}
			else
			{
				products.BrandName = "";
			}
			// Collects distinct category IDs for the category-name query near the end of the
			// method.
			if (!categoryIDs.Contains(products.CategoryID))
			{
				categoryIDs.Add(products.CategoryID);
			}
			if (!reader.IsDBNull(reader.GetOrdinal("Name")) && reader.GetDataTypeName(reader.GetOrdinal("Name")).ToLower() == "text")
			{
				products.Name = reader.GetString(reader.GetOrdinal("Name"));
			}
			else
			{
				products.Name = "";
			}
			if (!reader.IsDBNull(reader.GetOrdinal("Unit")) && reader.GetDataTypeName(reader.GetOrdinal("Unit")).ToLower() == "text")
			{
				products.Unit = reader.GetString(reader.GetOrdinal("Unit"));
			}
			else
			{
				products.Unit = "";
			}
			// A null IsMaterial is treated as false.
			if (reader.IsDBNull(reader.GetOrdinal("IsMaterial")))
			{
				products.IsMaterial = false;
			}
			else
			{
				products.IsMaterial = reader.GetBoolean(reader.GetOrdinal("IsMaterial"));
			}
			if (!reader.IsDBNull(reader.GetOrdinal("ImageURL")) && reader.GetDataTypeName(reader.GetOrdinal("ImageURL")).ToLower() == "text")
			{
				products.ImageURL = reader.GetString(reader.GetOrdinal("ImageURL"));
			}
			else
			{
				products.ImageURL = "";
			}
			if (!reader.IsDBNull(reader.GetOrdinal("SmallImageURL")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageURL")).ToLower() == "text")
			{
				products.SmallImageURL = reader.GetString(reader.GetOrdinal("SmallImageURL"));
			}
			else
			{
				products.SmallImageURL = "";
			}
			if (!reader.IsDBNull(reader.GetOrdinal("ButtonImageUrl")))
			{
				products.ButtonImageUrl = reader.GetString(reader.GetOrdinal("ButtonImageUrl"));
			}
			if (!reader.IsDBNull(reader.GetOrdinal("CanUseIn3D")))
			{
				products.CanUseIn3D = reader.GetInt32(reader.GetOrdinal("CanUseIn3D"));
			}
			// GetBoolean can throw when CanSell is stored as text. On the Windows editor or player
			// the text is lowercased and passed to bool.Parse, so "True" gives true, but a string
			// other than true or false makes bool.Parse throw out of this method. On other
			// platforms the failure gives false.
			try
			{
				products.CanSell = reader.GetBoolean(reader.GetOrdinal("CanSell"));
			}
			catch (Exception)
			{
				if (UnityEngine.Application.platform == RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer)
				{
					products.CanSell = bool.Parse(reader.GetString(reader.GetOrdinal("CanSell")).ToLower());
				}
				else
				{
					products.CanSell = false;
				}
			}
			// Tries a boolean read, then an integer read where any non-zero value means true; if
			// both fail the flag is false. A null value leaves the field as the Products default.
			if (!reader.IsDBNull(reader.GetOrdinal("IsMiniVersion")))
			{
				try
				{
					products.isMiniVersion = reader.GetBoolean(reader.GetOrdinal("IsMiniVersion"));
				}
				catch
				{
					try
					{
						if (reader.GetInt32(reader.GetOrdinal("IsMiniVersion")) == 0)
						{
							products.isMiniVersion = false;
						}
						else
						{
							products.isMiniVersion = true;
						}
					}
					catch
					{
						products.isMiniVersion = false;
					}
				}
			}
			// Same boolean-then-integer fallback as IsMiniVersion.
			if (!reader.IsDBNull(reader.GetOrdinal("RenderCanPassLight")))
			{
				try
				{
					products.RenderCanPassLight = reader.GetBoolean(reader.GetOrdinal("RenderCanPassLight"));
				}
				catch
				{
					try
					{
						if (reader.GetInt32(reader.GetOrdinal("RenderCanPassLight")) == 0)
						{
							products.RenderCanPassLight = false;
						}
						else
						{
							products.RenderCanPassLight = true;
						}
					}
					catch
					{
						products.RenderCanPassLight = false;
					}
				}
			}
			productList.Add(products);
		}
		// The reader must be closed before dbCmd runs again.
		reader.Close();
		List<int> modelIDs = new List<int>();
		// Reuses idPlaceholders and the still-bound @productID parameters, so this query matches
		// exactly the IDs passed in.
		string modelCommandText = "select * from ProductModels where ProductModels.ProductID in " + idPlaceholders;
		dbCmd.CommandText = modelCommandText;
		reader = dbCmd.ExecuteReader();
		while (reader.Read())
		{
			ProductModels productModels = new ProductModels();
			productModels.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
			// Collects distinct model IDs, which become the key for the texture, material and
			// subgroup queries.
			if (!modelIDs.Contains(reader.GetInt32(reader.GetOrdinal("ID"))))
			{
				modelIDs.Add(reader.GetInt32(reader.GetOrdinal("ID")));
			}
			productModels.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
			if (!reader.IsDBNull(reader.GetOrdinal("U3DFileUrl")) && reader.GetDataTypeName(reader.GetOrdinal("U3DFileUrl")).ToLower() == "text")
			{
				productModels.U3DFileUrl = reader.GetString(reader.GetOrdinal("U3DFileUrl"));
			}
			else
			{
				productModels.U3DFileUrl = "";
			}
			if (!reader.IsDBNull(reader.GetOrdinal("PlanformUrl")) && reader.GetDataTypeName(reader.GetOrdinal("PlanformUrl")).ToLower() == "text")
			{
				productModels.PlanformUrl = reader.GetString(reader.GetOrdinal("PlanformUrl"));
			}
			else
			{
				productModels.PlanformUrl = "";
			}
			if (!reader.IsDBNull(reader.GetOrdinal("U3DFileResourceSize")))
			{
				productModels.U3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("U3DFileResourceSize"));
			}
			else
			{
				productModels.U3DFileResourceSize = 0;
			}
			// Length, Width and Height first fill both the model size and the product size. The
			// optional ProductLength, ProductWidth and ProductHeight columns then replace the
			// product size only where they are not null.
			productModels.Length = reader.GetInt32(reader.GetOrdinal("Length"));
			productModels.Weight = reader.GetInt32(reader.GetOrdinal("Width"));
			productModels.Height = reader.GetInt32(reader.GetOrdinal("Height"));
			productModels.ProductLength = reader.GetInt32(reader.GetOrdinal("Length"));
			productModels.ProductWeight = reader.GetInt32(reader.GetOrdinal("Width"));
			productModels.ProductHeight = reader.GetInt32(reader.GetOrdinal("Height"));
			if (!reader.IsDBNull(reader.GetOrdinal("ProductLength")))
			{
				productModels.ProductLength = reader.GetInt32(reader.GetOrdinal("ProductLength"));
			}
			if (!reader.IsDBNull(reader.GetOrdinal("ProductWidth")))
			{
				productModels.ProductWeight = reader.GetInt32(reader.GetOrdinal("ProductWidth"));
			}
			if (!reader.IsDBNull(reader.GetOrdinal("ProductHeight")))
			{
				productModels.ProductHeight = reader.GetInt32(reader.GetOrdinal("ProductHeight"));
			}
			// Attaches the model to the first product whose ID matches, creating ModelList on
			// first use. Models whose product is not in the list are dropped.
			foreach (Products product in productList)
			{
				if (product.ID == productModels.ProductID)
				{
					if (product.ModelList == null)
					{
						product.ModelList = new List<ProductModels>();
					}
					product.ModelList.Add(productModels);
					break;
				}
			}
		}
		reader.Close();
		// The following queries put integer model and category IDs straight into the SQL text, so
		// the product parameters are no longer needed.
		dbCmd.Parameters.Clear();
		// With model IDs [12,40] this gives "(12,40)". An empty list leaves just "(", which the
		// Count check below keeps out of any query.
		string modelIDList = "(";
		for (int j = 0; j < modelIDs.Count; j++)
		{
			if (j == modelIDs.Count - 1)
			{
				modelIDList = modelIDList + modelIDs[j] + ")";
			}
			else
			{
				modelIDList = modelIDList + modelIDs[j] + ",";
			}
		}
		// Without models there is nothing to hang textures, materials or subgroups on, so all
		// three queries are skipped.
		if (modelIDs.Count > 0)
		{
			string textureCommandText = "select * from ProductModelTextures where ProductModelTextures.ModelID in " + modelIDList;
			dbCmd.CommandText = textureCommandText;
			reader = dbCmd.ExecuteReader();
			while (reader.Read())
			{
				ProductModelTextures productModelTextures = new ProductModelTextures();
				productModelTextures.ID = reader.GetInt32(reader.GetOrdinal("ID")).ToString();
				if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageU3DUrl")).ToLower() == "text")
				{
					productModelTextures.ImageU3DUrl = reader.GetString(reader.GetOrdinal("ImageU3DUrl"));
				}
				else
				{
					productModelTextures.ImageU3DUrl = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("ImageU3DFileResourceSize")))
				{
					productModelTextures.ImageU3DFileResourceSize = reader.GetInt32(reader.GetOrdinal("ImageU3DFileResourceSize"));
				}
				else
				{
					productModelTextures.ImageU3DFileResourceSize = 0;
				}
				if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageU3DUrl")).ToLower() == "text")
				{
					productModelTextures.smallImageU3DUrl = reader.GetString(reader.GetOrdinal("SmallImageU3DUrl"));
				}
				else
				{
					productModelTextures.smallImageU3DUrl = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("SmallImageU3DFileRescourceSize")))
				{
					productModelTextures.smallImageU3DUrlResourceSize = reader.GetInt32(reader.GetOrdinal("SmallImageU3DFileRescourceSize"));
				}
				else
				{
					productModelTextures.smallImageU3DUrlResourceSize = 0;
				}
				if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DUrl")) && reader.GetDataTypeName(reader.GetOrdinal("NormalU3DUrl")).ToLower() == "text")
				{
					productModelTextures.NormalU3DUrl = reader.GetString(reader.GetOrdinal("NormalU3DUrl"));
				}
				else
				{
					productModelTextures.NormalU3DUrl = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("NormalU3DFileSizeByte")))
				{
					productModelTextures.NormalU3DFileSizeByte = reader.GetInt32(reader.GetOrdinal("NormalU3DFileSizeByte"));
				}
				else
				{
					productModelTextures.NormalU3DFileSizeByte = 0;
				}
				if (!reader.IsDBNull(reader.GetOrdinal("ImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ImageTexureUrl")).ToLower() == "text")
				{
					productModelTextures.ImageTextureUrl = reader.GetString(reader.GetOrdinal("ImageTexureUrl"));
				}
				else
				{
					productModelTextures.ImageTextureUrl = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("ImageTextureFileResourceSize")))
				{
					productModelTextures.ImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("ImageTextureFileResourceSize"));
				}
				else
				{
					productModelTextures.ImageTextureFileSizeByte = 0;
				}
				if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallImageTexureUrl")).ToLower() == "text")
				{
					productModelTextures.SmallImageTextureUrl = reader.GetString(reader.GetOrdinal("SmallImageTexureUrl"));
				}
				else
				{
					productModelTextures.SmallImageTextureUrl = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("SmallImageTexureFileRescourceSize")))
				{
					productModelTextures.SmallImageTextureFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallImageTexureFileRescourceSize"));
				}
				else
				{
					productModelTextures.SmallImageTextureFileSizeByte = 0;
				}
				if (!reader.IsDBNull(reader.GetOrdinal("WrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("WrapperUrl")).ToLower() == "text")
				{
					productModelTextures.WrapperUrl = reader.GetString(reader.GetOrdinal("WrapperUrl"));
				}
				else
				{
					productModelTextures.WrapperUrl = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("WrapperFileResourceSize")))
				{
					productModelTextures.WrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("WrapperFileResourceSize"));
				}
				else
				{
					productModelTextures.WrapperFileSizeByte = 0;
				}
				if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperUrl")) && reader.GetDataTypeName(reader.GetOrdinal("SmallWrapperUrl")).ToLower() == "text")
				{
					productModelTextures.SmallWrapperUrl = reader.GetString(reader.GetOrdinal("SmallWrapperUrl"));
				}
				else
				{
					productModelTextures.SmallWrapperUrl = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("SmallWrapperFileResourceSize")))
				{
					productModelTextures.SmallWrapperFileSizeByte = reader.GetInt32(reader.GetOrdinal("SmallWrapperFileResourceSize"));
				}
				else
				{
					productModelTextures.SmallWrapperFileSizeByte = 0;
				}
				// The texture Width and Height are read as integers and stored as doubles, with
				// 0.0 for null.
				if (reader.IsDBNull(reader.GetOrdinal("Width")))
				{
					productModelTextures.Width = 0.0;
				}
				else
				{
					productModelTextures.Width = reader.GetInt32(reader.GetOrdinal("Width"));
				}
				if (reader.IsDBNull(reader.GetOrdinal("Height")))
				{
					productModelTextures.Height = 0.0;
				}
				else
				{
					productModelTextures.Height = reader.GetInt32(reader.GetOrdinal("Height"));
				}
				// ProductID and ModelID are turned into strings so they can be compared with the
				// string IDs on Products and ProductModels.
				productModelTextures.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
				string modelID = reader.GetInt32(reader.GetOrdinal("ModelID")).ToString();
				// Finds the first product with this ProductID and adds the texture to each of its
				// models whose ID equals ModelID. If that product has no models, the texture is
				// discarded.
				foreach (Products product in productList)
				{
					if (!(product.ID == productModelTextures.ProductID))
					{
						continue;
					}
					if (product.ModelList == null || product.ModelList.Count <= 0)
					{
						break;
					}
					foreach (ProductModels model in product.ModelList)
					{
						if (!(model.ID == modelID))
						{
							continue;
						}
						if (model.ModelMakeUPList == null)
						{
							model.ModelMakeUPList = new List<ProductModelTextures>();
						}
						model.ModelMakeUPList.Add(productModelTextures);
					}
					break;
				}
			}
			reader.Close();
			// Materials are linked with the same product-then-model lookup that the textures use.
			string materialCommandText = "select * from ProductModelMaterials where ModelID in " + modelIDList;
			dbCmd.CommandText = materialCommandText;
			reader = dbCmd.ExecuteReader();
			while (reader.Read())
			{
				ProductMaterial productMaterial = new ProductMaterial();
				productMaterial.ID = reader.GetInt32(reader.GetOrdinal("ID"));
				productMaterial.ProductID = reader.GetInt32(reader.GetOrdinal("ProductID"));
				productMaterial.ModelID = reader.GetInt32(reader.GetOrdinal("ModelID"));
				productMaterial.Name = reader.GetString(reader.GetOrdinal("Name"));
				// Any failure reading ModelTextureID, for example a value that is not an integer,
				// is stored as 0.
				try
				{
					productMaterial.ModelTextureID = reader.GetInt32(reader.GetOrdinal("ModelTextureID"));
				}
				catch
				{
					productMaterial.ModelTextureID = 0;
				}
				productMaterial.RGBAColor = reader.GetString(reader.GetOrdinal("RGBAColor"));
				// A null HSVString is replaced by the marker "NOHSVString" instead of an empty
				// string, so consumers can tell it apart from a stored value.
				if (!reader.IsDBNull(reader.GetOrdinal("HSVString")))
				{
					productMaterial.HSVString = reader.GetString(reader.GetOrdinal("HSVString"));
				}
				else
				{
					productMaterial.HSVString = "NOHSVString";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("TextureUVString")))
				{
					productMaterial.TextureUVString = reader.GetString(reader.GetOrdinal("TextureUVString"));
				}
				else
				{
					productMaterial.TextureUVString = "";
				}
				// ModelID is kept as an int on the material and converted to a string only for
				// this comparison.
				string modelID2 = productMaterial.ModelID.ToString();
				foreach (Products product in productList)
				{
					if (!(product.ID == productMaterial.ProductID.ToString()))
					{
						continue;
					}
					if (product.ModelList == null || product.ModelList.Count <= 0)
					{
						break;
					}
					foreach (ProductModels model in product.ModelList)
					{
						if (!(model.ID == modelID2))
						{
							continue;
						}
						if (model.ModelMaterialList == null)
						{
							model.ModelMaterialList = new List<ProductMaterial>();
						}
						model.ModelMaterialList.Add(productMaterial);
					}
					break;
				}
			}
			reader.Close();
			// Subgroups are read for the collected model IDs but linked by ProductID alone.
			string subGroupCommandText = "select * from ProductModelSubGroups where ProductModelSubGroups.ModelID in " + modelIDList;
			dbCmd.CommandText = subGroupCommandText;
			reader = dbCmd.ExecuteReader();
			while (reader.Read())
			{
				ProductModelSubGroups productModelSubGroups = new ProductModelSubGroups();
				if (reader.GetDataTypeName(reader.GetOrdinal("Code")).ToLower() == "text")
				{
					productModelSubGroups.Code = reader.GetString(reader.GetOrdinal("Code"));
				}
				else
				{
					productModelSubGroups.Code = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("ShaderUrl")) && reader.GetDataTypeName(reader.GetOrdinal("ShaderUrl")).ToLower() == "text")
				{
					productModelSubGroups.ShaderUrl = reader.GetString(reader.GetOrdinal("ShaderUrl"));
				}
				else
				{
					productModelSubGroups.ShaderUrl = "";
				}
				if (!reader.IsDBNull(reader.GetOrdinal("ShaderFileResourceSize")))
				{
					productModelSubGroups.ShaderFileResourceSize = reader.GetInt32(reader.GetOrdinal("ShaderFileResourceSize"));
				}
				else
				{
					productModelSubGroups.ShaderFileResourceSize = 0;
				}
				// Only ProductID is used for the match, so one subgroup object is shared by
				// reference across every texture of every model of the first matching product.
				string subGroupProductID = reader.GetInt32(reader.GetOrdinal("ProductID")).ToString();
				foreach (Products product in productList)
				{
					if (!(product.ID == subGroupProductID))
					{
						continue;
					}
					if (product.ModelList == null || product.ModelList.Count <= 0)
					{
						break;
					}
					// Models with no textures receive nothing, and creating TextureList lazily
					// keeps textures without subgroups at null.
					foreach (ProductModels model in product.ModelList)
					{
						if (model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0)
						{
							foreach (ProductModelTextures modelTexture in model.ModelMakeUPList)
							{
								if (modelTexture.TextureList == null)
								{
									modelTexture.TextureList = new List<ProductModelSubGroups>();
								}
								modelTexture.TextureList.Add(productModelSubGroups);
							}
						}
					}
					break;
				}
			}
			reader.Close();
		}
		// Built the same way as the model list, e.g. category IDs [3,7] give "(3,7)".
		string categoryIDList = "(";
		for (int k = 0; k < categoryIDs.Count; k++)
		{
			if (k == categoryIDs.Count - 1)
			{
				categoryIDList = categoryIDList + categoryIDs[k] + ")";
			}
			else
			{
				categoryIDList = categoryIDList + categoryIDs[k] + ",";
			}
		}
		// Skipped when no products were read, since categoryIDs is then empty.
		if (categoryIDs.Count > 0)
		{
			string categoryCommandText = "select * from D3ProductCategory where id in " + categoryIDList;
			dbCmd.CommandText = categoryCommandText;
			reader = dbCmd.ExecuteReader();
			while (reader.Read())
			{
				int categoryID = reader.GetInt32(reader.GetOrdinal("id"));
				// Several products can share one category, so every matching product is updated
				// and there is no break. The mValue column is written first and the value column
				// second, so value decides the final categoryName.
				foreach (Products product in productList)
				{
					if (product.CategoryID == categoryID)
					{
						if (!reader.IsDBNull(reader.GetOrdinal("mValue")) && reader.GetDataTypeName(reader.GetOrdinal("mValue")).ToLower() == "text")
						{
							product.categoryName = reader.GetString(reader.GetOrdinal("mValue"));
						}
						else
						{
							product.categoryName = "";
						}
						if (!reader.IsDBNull(reader.GetOrdinal("value")) && reader.GetDataTypeName(reader.GetOrdinal("value")).ToLower() == "text")
						{
							product.categoryName = reader.GetString(reader.GetOrdinal("value"));
						}
						else
						{
							product.categoryName = "";
						}
					}
				}
			}
			reader.Close();
		}
		// Runs after all queries, once per product, calling two more lookups whose results are
		// copied onto the product.
		foreach (Products product in productList)
		{
			product.proSort = fnGetProductSort(product.ID);
			string downloadURL = null;
			string aroundCornerURL = null;
			int resourceSize = 0;
			int aroundCornerResourceSize = 0;
			// The four out values are copied onto the product's floor-texture and around-corner
			// fields.
			fnGetFloorTextureDownLoadUrl(product.ID, out downloadURL, out resourceSize, out aroundCornerURL, out aroundCornerResourceSize);
			product.FloorTexturedownloadURL = downloadURL;
			product.FloorTextureResourceSize = resourceSize;
			product.AroundCornerURL = aroundCornerURL;
			product.AroundCornerResourceSize = aroundCornerResourceSize;
		}
		return productList;
	}

	/// <summary>
	/// Returns the first row matching the GUID. When no row matches, it returns a freshly
	/// constructed TextureChangeColorData, not null.
	/// </summary>
	public TextureChangeColorData fnGetTextureChangeColorDataByGUID(string guid)
	{
		string commandText = "select * from TexureChangeColorList where GUID = @guid";
		if (dbCmd == null)
		{
			dbCmd = dbConn.CreateCommand();
		}
		dbCmd.Parameters.Clear();
		IDbDataParameter guidParameter = dbCmd.CreateParameter();
		guidParameter.ParameterName = "@guid";
		// A null guid is sent as DBNull. Under SQL rules "GUID = NULL" matches no row, so the
		// empty result object is returned.
		guidParameter.Value = (object)guid ?? DBNull.Value;
		dbCmd.Parameters.Add(guidParameter);
		dbCmd.CommandText = commandText;
		reader = dbCmd.ExecuteReader();
		// Created before reading so that a missing row still yields an object. Only the first row
		// is read even if the GUID appears more than once.
		TextureChangeColorData result = new TextureChangeColorData();
		if (reader.Read())
		{
			result.guid = reader.GetString(reader.GetOrdinal("GUID"));
			result.SolutionGUID = reader.GetString(reader.GetOrdinal("SolutionGUID"));
			result.RoomGUID = reader.GetString(reader.GetOrdinal("RoomGUID"));
			result.TextureID = reader.GetInt32(reader.GetOrdinal("TexureID"));
			result.TextureChangedUrl = reader.GetString(reader.GetOrdinal("TexureChangedUrl"));
			result.TargetGUID = reader.GetString(reader.GetOrdinal("TargetGUID"));
		}
		reader.Close();
		// Clears the parameter so a later query on the shared command does not find @guid still
		// attached.
		dbCmd.Parameters.Clear();
		return result;
	}

	/// <summary>
	/// Returns 1 for every product ID without querying the database.
	/// </summary>
	public int fnGetGuiZaoNiSuCaiDisplayTypeByProID(string strProductID)
	{
		return 1;
	}

	/// <summary>
	/// Returns the Title for the given texture ID, or null when no row matches or every matching
	/// Title is null.
	/// </summary>
	public string fnGetD3ProductPriceOptionDetailByTextureID(string textureID)
	{
		string result = null;
		if (dbCmd == null)
		{
			dbCmd = dbConn.CreateCommand();
		}
		string commandText = "SELECT Title FROM ProductPriceOptionDetails WHERE TextureID = @textureID";
		dbCmd.Parameters.Clear();
		IDbDataParameter textureIDParameter = dbCmd.CreateParameter();
		textureIDParameter.ParameterName = "@textureID";
		textureIDParameter.Value = (object)textureID ?? DBNull.Value;
		dbCmd.Parameters.Add(textureIDParameter);
		dbCmd.CommandText = commandText;
		reader = dbCmd.ExecuteReader();
		// Every matching row is read and each non-null Title replaces the previous one, so with
		// several rows the last non-null Title read is returned.
		while (reader.Read())
		{
			if (!reader.IsDBNull(reader.GetOrdinal("Title")))
			{
				result = reader.GetString(reader.GetOrdinal("Title"));
			}
		}
		reader.Close();
		// Leaves the shared command with no parameters for the next caller.
		dbCmd.Parameters.Clear();
		return result;
	}
}
