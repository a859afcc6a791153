/*
 * Shop element controller that is set up from ShopElement settings, can be refreshed, and exposes
 * its GameObject.
 */
using UnityEngine;

public interface IShopElementController
{
    GameObject controllerGameObject { get; }

	void Setup(ShopElement settings);

    void Refresh();
}
