using System;
using LitJson;

/// <summary>
/// Holds one purchase parsed from a "json;signature" string.
/// </summary>
public class IAPInfo
{
    public String mOrderId;            // A unique order identifier for each in-app purchase transaction.
    public String mPackageName;        // The application package from which the purchase originated.
    public String mSku;                // The item's unique product ID string.
    public Int64  mPurchaseTime;       // The time the product was purchased, in milliseconds since the epoch (Jan 1, 1970).
    public Int32  mPurchaseState;      // The purchase state of the order. Possible values are 0 (purchased) and 1 (canceled).
    public String mDeveloperPayload;   // A developer-specified string that contains supplemental information about an order.
    public String mToken;              // A token that uniquely identifies a purchase for a given item and user pair.

    public String mSignature;          // Signature = Json + Signature
    public String mJson;               // Signature = Json + Signature

    public IAPInfo() {}
    public IAPInfo(String json) 
    {
        if (!String.IsNullOrEmpty(json))
        {
            // Any count other than two parts leaves every field unset, so a ';' inside the JSON
            // also leaves it empty.
            String[] jsons = json.Split(';');
            if (jsons.Length == 2)
            {
                mJson = jsons[0];

                // Missing keys or non-numeric times and states throw here. Developer payload and
                // token are never filled.
                JsonData jsonData = JsonMapper.ToObject(mJson);
                mOrderId = jsonData["orderId"].ToString();
                mPackageName = jsonData["packageName"].ToString();
                mSku = jsonData["productId"].ToString();
                mPurchaseTime = Int64.Parse(jsonData["purchaseTime"].ToString());
                mPurchaseState = Int32.Parse(jsonData["purchaseState"].ToString());

                mSignature = jsons[1];
            }
        }
    }
};
