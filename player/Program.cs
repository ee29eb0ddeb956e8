// The player: builds scene 0 and reads commands from standard input, one a line, until its end.
Player.RealTime = true;
Player.Start();
string line;
while ((line = System.Console.ReadLine()) != null) Player.Run(line);
