/*
 * Runs one shop cell for a projectile product: its image, cost label and frame colour. Buy either
 * purchases the product with credits or, once owned, makes it the current projectile. Ownership,
 * credits and the current projectile are read from and written through SaveProductHelper and
 * SaveHelper, while CollectionManager supplies sounds, particles and the cell currently marked as
 * selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Product : MonoBehaviour
{
    [SerializeField] private Image productImage;
    [SerializeField] private TMPro.TextMeshProUGUI costText;
    [SerializeField] private Image squareImage;
    [SerializeField] private Color32 ownedColor;
    [SerializeField] private Color32 notOwnedColor;
    [SerializeField] private Color32 currentProjectileColor;
    [SerializeField] private string productId = string.Empty;

    public static event ProductAction OnBuy;
    
    public string ProductId
    {
        get
        {
            return productId;
        }
        set
        {
            productId = value;
            // The sprite is loaded from Resources by the product ID, so a sprite file must be
            // named after each ID.
            productImage.sprite = Resources.Load<Sprite>("ProductsSprites/" + productId);
            UpdateProduct();
        }
    }

    public string Cost
    {
        set
        {
            // Buy reads the price back from this label, so it must keep the number before the
            // sprite tag.
            costText.text = value + "\n<sprite=0>";
        }
    }

    private void UpdateProduct()
    {
        if (SaveProductHelper.IsUnlock(productId))
        {
            costText.gameObject.SetActive(false);
            productImage.gameObject.SetActive(true);
            if (SaveHelper.CurrentProjectile() == productId)
                squareImage.color = currentProjectileColor;
            else squareImage.color = ownedColor;
        }
        else
        {
            productImage.gameObject.SetActive(false);
            squareImage.color = notOwnedColor;
        }
    }

    public void Buy()
    {
        if (!SaveProductHelper.IsUnlock(productId))
        {
            string cost = costText.text;
            // Parses the label back to a number: "250\n<sprite=0>" splits to "250\n", and
            // Convert.ToInt32 ignores the trailing newline, giving 250.
            int outputCost = Convert.ToInt32(cost.Split('<')[0]);
            if (SaveHelper.Credits() >= outputCost)
            {
                // Unlocks before the refresh below so the cell redraws as owned.
                SaveProductHelper.Unlock(productId);
                SaveHelper.SubstractCredits(outputCost);
                SoundManager.instance.PlaySingle(CollectionManager.instance.BuySound);
                UpdateProduct();
                GameObject go = Instantiate(CollectionManager.instance.BuyParticles);
                // These particles are a fresh instance, so they are destroyed rather than
                // deactivated when done.
                ParticlesHelper.EmitParticles(this, go, this.transform.position, true);
                if (OnBuy != null) OnBuy();
            }
            else
            {
                Debug.Log("Pas assez de crédits");
                SoundManager.instance.PlaySingle(CollectionManager.instance.CantBuySound);
                Camera.main.GetComponent<CameraShakeOneShot>().Shake(0.1f);
            }
        }
        else
        {
            SoundManager.instance.PlaySingle(CollectionManager.instance.SetCurrentBallSound);
            // Saved before the refreshes so this cell sees itself as current. The old CurrentBall
            // then redraws as merely owned before this cell replaces it.
            SaveHelper.SaveCurrentProjectile(productId);
            UpdateProduct();
            CollectionManager.instance.CurrentBall.UpdateProduct();
            CollectionManager.instance.CurrentBall = this;
        }
    }

    public delegate void ProductAction();
}
