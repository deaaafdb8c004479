// What every test file uses.
global using System;
global using System.Collections.Generic;
global using ParseModule;
global using UnityEngine;
global using UnityEngine.UI;
global using UserInterface;
global using UserInterface.System;
global using Xunit;
global using Object = UnityEngine.Object;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
