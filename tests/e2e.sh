#!/bin/bash
# End-to-end checks of term: serves the site with run.sh on a port of its own (TEST_PORT, 18080 by
# default) and a fresh database (an existing src/App_Data/term.db is put back afterwards), then uses
# it with curl as a browser would.
cd "$(dirname "$0")/.."
port=${TEST_PORT:-18080} db=src/App_Data/term.db tmp=$(mktemp -d)
B=http://127.0.0.1:$port
[ -f $db ] && mv $db $tmp/term.db
PORT=$port ./run.sh > $tmp/run.log 2>&1 &
server=$!
trap 'kill $server; wait; rm -f $db; [ -f $tmp/term.db ] && mv $tmp/term.db $db; rm -rf $tmp' EXIT
for i in $(seq 120); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' $B/)" = 200 ] && break
    kill -0 $server 2>/dev/null || { cat $tmp/run.log; echo "0 passed, 1 failed"; exit 1; }
    sleep 2
done

pass=0 fail=0
check() { local name=$1; shift; if "$@"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $name"; fi; }
as() { jar=$tmp/$1; }
get() { curl -s -b $jar -c $jar "$B/$@"; }
to() { curl -s -b $jar -c $jar -o /dev/null -w '%{redirect_url}' "$B/$@"; }
sql() { sqlite3 $db "$1"; }
has() { grep -q -- "$1" <<< "$2"; }
lacks() { ! has "$@"; }

as visitor
home=$(get)
check "home page inside the layout" has "<nav>" "$home"
check "home page holds the sign-up form" has 'action="/Home/HomePage"' "$home"
codes=$(for p in Home/Index Home/Offers Home/About Home/Contact; do curl -s -o /dev/null -w '%{http_code} ' $B/$p; done)
check "static pages answer 200" [ "$codes" = "200 200 200 200 " ]

check "feedback goes back to Feedback" [ "$(to Home/AddFeedBack -d 'Name=Ann&Comment=lovely')" = "$B/Home/Feedback" ]
check "feedback is stored" [ "$(sql "select Name||':'||Comment from FeedBacks")" = "Ann:lovely" ]

sql "insert into Items (Name, Price, Type, Picture) values ('Gown', 100, 1, 'gown.jpg'), ('Boot', 40, 2, 'boot.jpg')"
dress=$(get Home/Dress)
check "Dress lists dresses" has 'Gown.*100 <img src="/Content/Items/gown.jpg"' "$(tr -s ' \n' ' ' <<< "$dress")"
check "Dress lists no shoes" lacks Boot "$dress"

as ann
check "sign-up on the home page goes to the user page" [ "$(to Home/HomePage -d 'Name=Ann+Lee&UserName=ann&Email=ann@x&Password=pw')" = "$B/User" ]
check "sign-up logs the new user in" has "Ann Lee" "$(get User/Index)"
as cy
check "account form goes to the user page" [ "$(to Home/ExitUser -d 'Name=Cy+Ray&UserName=cy&Email=cy@x&Password=pw')" = "$B/User" ]
check "account form logs the new user in" has "Cy Ray" "$(get User/Index)"
check "a taken username shows the account form again" has "Already in use.*" "$(get Home/ExitUser -d 'Name=X&UserName=ann&Email=new@x&Password=pw')"
check "a taken email on the home page shows the account form" has 'action="/Home/ExitUser"' "$(get Home/HomePage -d 'Name=X&UserName=new&Email=cy@x&Password=pw')"
check "only the two sign-ups are stored" [ "$(sql "select count(*) from Users")" = 3 ]

check "CheckUserName: taken" [ "$(get 'Home/CheckUserName?UserName=ann')" = true ]
check "CheckUserName: free" [ "$(get 'Home/CheckUserName?UserName=zoe')" = false ]

as admin
check "admin log-in goes to the admin panel" [ "$(to Home/LogIn -d 'Name=admin&Password=admin')" = "$B/AdminPanel" ]
as ann
check "user log-in goes to the user page" [ "$(to Home/LogIn -d 'Name=ann&Password=pw')" = "$B/User" ]
as nobody
check "wrong password goes home" [ "$(to Home/LogIn -d 'Name=ann&Password=nope')" = "$B/" ]

as nobody
check "no session: User/Index goes to the log-in form" [ "$(to User/Index)" = "$B/Home/Admin" ]
check "no session: AdminPanel/Index goes to the log-in form" [ "$(to AdminPanel/Index)" = "$B/Home/Admin" ]
as ann
check "a user's session: AdminPanel/Index goes to the log-in form" [ "$(to AdminPanel/Index)" = "$B/Home/Admin" ]
check "a user's session: AdminPanel/Users goes to the log-in form" [ "$(to AdminPanel/Users)" = "$B/Home/Admin" ]

as ann
shoes=$(get User/getItem2/2)
check "user: category lists shoes" has 'href="/User/getItem/2">Boot' "$shoes"
check "user: category lists no dress" lacks Gown "$shoes"
check "user: one item" has "<h2>Gown</h2>" "$(get User/getItem/1)"
cheap=$(get 'User/getPrice?price=40')
check "user: price lists the item at the price" has Boot "$cheap"
check "user: price lists no dearer item" lacks Gown "$cheap"
check "user: comment goes back to the user page" [ "$(to User/addComment -d 'Name=Ann&Comment=more+shoes')" = "$B/User" ]
check "user: comment is stored" [ "$(sql "select Comment from FeedBacks where Id = 2")" = "more shoes" ]

as admin
head -c 40000 /dev/urandom > $tmp/hat.png
n=$(( $(sql "select count(*) from Items") + 1 ))
get AdminPanel/Type > /dev/null
to AdminPanel/shoes > /dev/null
as admin2
to Home/LogIn -d 'Name=admin&Password=admin' > /dev/null
to AdminPanel/dress > /dev/null
as admin
to AdminPanel/Submit -d 'Name=Hat&Price=30' > /dev/null
to AdminPanel/saveprofile -F file=@$tmp/hat.png > /dev/null
echo notes > $tmp/notes.html
to AdminPanel/saveprofile -F file=@$tmp/notes.html > /dev/null
check "a file that is no picture is not saved" [ ! -e src/Content/Items/img$n.html ]
check "add shows the pending item and picture" has "img$n.png" "$(get AdminPanel/Add)"
check "add returns to Type" [ "$(to AdminPanel/AddToDb)" = "$B/AdminPanel/Type" ]
check "added item is stored as a shoe with its picture" [ "$(sql "select Price, Type, Picture from Items where Name = 'Hat'")" = "30|2|img$n.png" ]
check "picture is saved" cmp -s $tmp/hat.png src/Content/Items/img$n.png
curl -s -o $tmp/served $B/Content/Items/img$n.png
check "picture is served" cmp -s $tmp/hat.png $tmp/served

check "Update lists items for editing" has 'href="/AdminPanel/getItem/1">Gown' "$(get AdminPanel/Update)"
check "edit form holds the item" has 'name="Price" type="text" value="100"' "$(get AdminPanel/getItem/1)"
check "UpdateDb returns to Update" [ "$(to AdminPanel/UpdateDb -d 'Id=1&Name=Ball+gown&Price=120&Type=1&Picture=gown.jpg')" = "$B/AdminPanel/Update" ]
check "UpdateDb changes name and price" [ "$(sql "select Name, Price from Items where Id = 1")" = "Ball gown|120" ]
check "Delete lists items for deleting" has 'href="/AdminPanel/deleteForm/2">Boot' "$(get AdminPanel/Delete)"
check "deleteForm returns to Delete" [ "$(to AdminPanel/deleteForm/2)" = "$B/AdminPanel/Delete" ]
check "deleteForm removes the item" [ "$(sql "select count(*) from Items where Id = 2")" = 0 ]

shoes=$(get AdminPanel/ShoesAdmin)
check "ShoesAdmin lists shoes" has Hat "$shoes"
check "ShoesAdmin lists no dress" lacks Gown "$shoes"

cy=$(sql "select Id from Users where UserName = 'cy'")
users=$(get AdminPanel/Users)
check "Users lists a user" has "DeleteUser/$cy\"" "$users"
check "Users leaves out the admin" lacks 'DeleteUser/1"' "$users"
check "DeleteUser returns to Users" [ "$(to AdminPanel/DeleteUser/$cy)" = "$B/AdminPanel/Users" ]
check "DeleteUser removes the user" [ "$(sql "select count(*) from Users where Id = $cy")" = 0 ]

check "SignOut goes to the log-in form" [ "$(to AdminPanel/SignOut)" = "$B/Home/Admin" ]
check "signed out: the admin panel is closed" [ "$(to AdminPanel/Index)" = "$B/Home/Admin" ]

echo "$pass passed, $fail failed"
[ $fail = 0 ]
