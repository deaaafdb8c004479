/*
 * Loads the product catalogue from a JSON text asset in Resources and exposes it as four typed
 * lists, one per product kind. CheckProductRefresh must run before the lists are read, because
 * until then they are null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Purchasing
{
    /// <summary>
    /// Holds the product definitions, read from Resources/Products, sorted by kind.
    /// </summary>
    public static class ProductController
    {
        private const string _PRODUCTS_RESOURCE = "Products";

        public static List<QuickPlayPackProduct> DurableProducts { get; private set; }
        public static List<ConsumableProduct> ConsumableProducts { get; private set; }
        public static List<GroupedProduct> CompositeProducts { get; private set; }
        public static List<AnimalProduct> AnimalProducts { get; private set; }

        /// <summary>
        /// Mirrors the JSON's top-level keys durable, consumable, composite and animal. A key
        /// missing from the file leaves its list empty rather than null.
        /// </summary>
        private class Definitions
        {
            public List<QuickPlayPackProduct> durable = new List<QuickPlayPackProduct>();
            public List<ConsumableProduct> consumable = new List<ConsumableProduct>();
            public List<GroupedProduct> composite = new List<GroupedProduct>();
            public List<AnimalProduct> animal = new List<AnimalProduct>();
        }

        /// <summary>
        /// Reads the definitions again and calls back once the lists are filled.
        /// </summary>
        public static void CheckProductRefresh(Action onComplete)
        {
            TextAsset file = Resources.Load<TextAsset>(_PRODUCTS_RESOURCE);
            Definitions definitions = JsonConvert.DeserializeObject<Definitions>(file.text);

            DurableProducts = definitions.durable;
            ConsumableProducts = definitions.consumable;
            CompositeProducts = definitions.composite;
            AnimalProducts = definitions.animal;

            // onComplete runs synchronously after the assignments, so it can read the filled
            // lists.
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
